/*
 * Buff that raises its owner's attack speed by Parameters[1] for Parameters[0] seconds. Begin adds
 * the ratio and End subtracts the same amount. Both then call ApplyAttackSpeed. Repeat and Update
 * are empty, and the repeat time is 0.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using Shared;
using UnityEngine;


public class ElectricShock_Buff : ActorBuffScript, IBuffScript
{
	public HitInfo hitInfo;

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
		base.AddAtkSpeedRatio(num);
		base.ApplyAttackSpeed();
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
		// Removing exactly the amount added in Begin returns the ratio to its earlier value,
		// provided both calls read the same Parameters.
		base.AddAtkSpeedRatio(-num);
		base.ApplyAttackSpeed();
	}

	public void Reset()
	{
	}
}
