/*
 * Buff that lowers the subject's attack ratio by 80 for a fixed 5 seconds and adds the same 80
 * back in End, so the two values must stay equal for the ratio to return to where it was. It never
 * repeats and does not read Parameters.
 */
using UnityEngine;
using SharedEngine.Game;

public class MultiShotAttackDown_Buff : ActorBuffScript, IBuffScript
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
		return 5.0f;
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
	
	public int atkRatio;
	
	public void Begin()
	{
		int atkRatio = 80;
		AddAtkRatio(-atkRatio);		
	}
	
	public void Repeat()
	{
	}
	
	public void Update()
	{
	}
	
	public void End()
	{
		int atkRatio = 80;
		AddAtkRatio(atkRatio);
	
	}
	
	public void Reset()
	{ 
	}
	#endregion
}
