/*
 * Burn damage over time placed on enemies hit by DragonBreath_Trigger. Begin stores the caster's
 * hit info without a critical. Every Parameters[2] seconds, for Parameters[1] seconds, Repeat
 * rolls a critical on that stored info and hits the owner with Parameters[3].
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using Shared;
using UnityEngine;


public class DragonBreath_Buff : ActorBuffScript, IBuffScript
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
		return (float)this.Parameters[1];
	}

	public float GetRepeatTime()
	{
		return (float)this.Parameters[2];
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
		this.hitInfo = this.caster.GetHitInfoNoCritical();
	}

	public void Repeat()
	{
		// A dead owner takes no further ticks, though the buff is not removed here.
		if (base.IsDead())
		{
			return;
		}
		// CalcCritical is called on the stored info before every tick, and the hit reason is set
		// to Skill each time.
		this.hitInfo.CalcCritical();
		this.hitInfo.hitReason = HitReason.Skill;
		int num = this.Parameters[3];
		base.HitSelf(this.hitInfo, num, true);
	}

	public void Update()
	{
	}

	public void End()
	{
	}

	public void Reset()
	{
	}
}
