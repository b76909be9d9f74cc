/*
 * Lowers the subject's attack speed for a lifetime taken from the SlowMusic skill's parameters and
 * restores it when the buff ends.
 */
using UnityEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Network;
using SharedEngine.Tables;

public class SlowMusic_Buff : ActorBuffScript, IBuffScript
{
	#region Parameters
	public int speedRatio;

	public int[] Parameters { get; set; }
	public BuffProperty Property { get; set; }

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
		// The int LifeTime parameter is converted to float here.
		return (float)Parameters[(int)SlowMusic.Index.LifeTime];
	}

	public float GetRepeatTime()
	{
		return 0f;
	}

	public bool IsUpdate { get { return false; } }
	public string PropertyName { get { return string.Empty; } }
	#endregion

	#region Basis
	public void Begin() 
	{
		// Begin subtracts the ratio and End adds the same parameter back, so a SpeedRatio of 30
		// applies -30 and then +30, for a net change of zero.
		speedRatio = Parameters[(int)SlowMusic.Index.SpeedRatio];
		AddAtkSpeedRatio(-speedRatio);
		ApplyAttackSpeed();
	}

	public void Repeat() {}

	public void Update() {}

	public void End() 
	{
		speedRatio = Parameters[(int)SlowMusic.Index.SpeedRatio];
		AddAtkSpeedRatio(speedRatio);
		ApplyAttackSpeed();
	}

	public void Reset()	{}
	#endregion
}
