/*
 * Buff that answers each hit on its owner by hitting the attacker back. Begin registers
 * ObserveHitInfo as a hit observer and End removes it, so reflection lasts Parameters[0] seconds.
 * Each observed hit deals Parameters[1] to the attacker and shows a reflect text effect. The
 * incoming hit itself is not modified.
 */
using System;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using Shared;
using UnityEngine;


public class DamageReflector_Buff : ActorBuffScript, IBuffScript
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
		base.AddHitObserver(new HitObserver(this.ObserveHitInfo));
	}

	public void Repeat()
	{
	}

	public void Update()
	{
	}

	public void End()
	{
		base.RemoveHitObserver(new HitObserver(this.ObserveHitInfo));
	}

	public void ObserveHitInfo(ref HitInfo hitInfo)
	{
		// Dead attackers and attackers whose name contains "spineldragon" are not hit back.
		if (hitInfo.attacker.IsDead)
		{
			return;
		}
		int num = this.Parameters[1];
		if (hitInfo.attacker.name.Contains("spineldragon"))
		{
			return;
		}
		base.HitTarget(hitInfo.attacker, num, HitReason.Skill, false);
		this.ShowEffect(num);
	}

	private void ShowEffect(int damageRatio)
	{
		base.PlayEffectOnce("fx_common_text_reflect_01");
	}

	public void Reset()
	{
		// This writes the caster's Atk scaled by Parameters[1] as a percentage; for example, Atk
		// 200 and 30 give 60.
		base.Actor.DynamicProperty[this.PropertyName] = (int)((float)this.caster.Status.Atk * (float)this.Parameters[1] / 100f);
	}
}
