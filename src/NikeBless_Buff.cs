/*
 * Buff that raises the subject's attack speed ratio by SpeedRatio for LifeTime seconds and removes
 * the same amount in End. Each change is followed by ApplyAttackSpeed; it is the mirror of
 * NamyWater_Buff.
 */
using UnityEngine;
using SharedEngine.Game;

public class NikeBless_Buff : ActorBuffScript, IBuffScript
{	
	#region Implement IBuffScript
	public int[] Parameters
	{
		get;
		set;
	}
	
	public SharedEngine.Tables.BuffProperty Property
	{
		get;
		set;
	}
	
	public BaseCharacter Caster
	{
		set { SetCaster(value); }
	}
	
	public BaseCharacter Subject
	{
		set { SetOwner(value as MRCharacter); }
	}
	
	public float GetLifeTime()
	{
		return Parameters[(int)NikeBless.Index.LifeTime];
	}
	
	public float GetRepeatTime()
	{
		return 0.0f;
	}
	
	public bool IsUpdate
	{
		get { return false; }
	}
	
	public string PropertyName
	{
		get { return string.Empty; }
	}
	
	public int speedRatio;
	
	public void Begin()
	{
		// With SpeedRatio 20 the ratio goes up 20 here and down 20 in End, net zero.
		int speedRatio = Parameters[(int)NikeBless.Index.SpeedRatio];
		AddAtkSpeedRatio(speedRatio);
		ApplyAttackSpeed();
	}
	
	public void Repeat()
	{
	}
	
	public void Update()
	{
	}
	
	public void End()
	{
		int speedRatio = Parameters[(int)NikeBless.Index.SpeedRatio];
		AddAtkSpeedRatio(-speedRatio);
		ApplyAttackSpeed();
	}
	
	public void Reset()
	{
	}
	
	#endregion
}
