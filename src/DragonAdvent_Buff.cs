/*
 * Buff that trades HP for combat stats for Parameters[0] seconds. Begin applies an HP ratio of -20
 * and adds attack speed, critical, speed and defense taken from Parameters[1] to [3]. End
 * subtracts the same stat values. Begin and End must therefore run as a pair for the stats to
 * return to where they were.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using Shared;
using UnityEngine;


public class DragonAdvent_Buff : ActorBuffScript, IBuffScript
{
	public int[] Parameters
	{
		get;
		set;
	}

	public BuffProperty Property
	{
		get;
		set;
	}

	public BaseCharacter Caster
	{
		set
		{
			base.SetCaster(value);
		}
	}

	public BaseCharacter Subject
	{
		set
		{
			base.SetOwner(value as MRCharacter);
		}
	}

	public float GetLifeTime()
	{
		return (float)this.Parameters[0];
	}

	public float GetRepeatTime()
	{
		return 0f;
	}

	public bool IsUpdate
	{
		get
		{
			return false;
		}
	}

	public string PropertyName
	{
		get
		{
			return string.Empty;
		}
	}

	public void Begin()
	{
		int num = this.Parameters[1];
		int num2 = this.Parameters[2];
		int num3 = this.Parameters[3];
		// This HP change has no matching reversal in End.
		base.AddHPRatio(-20);
		base.AddAtkSpeedRatio(num);
		base.AddCritical(num3);
		base.AddSpeedRatio(num2);
		base.AddDef(num2);
	}

	public void Repeat()
	{
	}

	public void Update()
	{
	}

	public void End()
	{
		int num = this.Parameters[1];
		int num2 = this.Parameters[2];
		int num3 = this.Parameters[3];
		base.AddAtkSpeedRatio(-num);
		base.AddCritical(-num3);
		base.AddSpeedRatio(-num2);
		base.AddDef(-num2);
	}

	public void Reset()
	{
	}
}
