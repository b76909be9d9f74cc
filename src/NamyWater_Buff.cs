/*
 * Buff that lowers the subject's attack speed ratio by SpeedRatio for BuffLifeTime seconds and
 * raises it back in End. Each change is followed by ApplyAttackSpeed so the new ratio takes
 * effect. It never repeats.
 */
using UnityEngine;
using SharedEngine.Game;

public class NamyWater_Buff : ActorBuffScript, IBuffScript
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
		return Parameters[(int)NamyWater.Index.BuffLifeTime];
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
		speedRatio = Parameters[(int)NamyWater.Index.SpeedRatio];
		AddAtkSpeedRatio(-speedRatio);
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
		// End reads the parameter again rather than relying on the earlier value; with SpeedRatio
		// 30 the ratio goes down 30 at Begin and up 30 here, net zero.
		speedRatio = Parameters[(int)NamyWater.Index.SpeedRatio];
		AddAtkSpeedRatio(speedRatio);
		ApplyAttackSpeed();
	}
	
	public void Reset()
	{
		
	}
	
	#endregion
}
