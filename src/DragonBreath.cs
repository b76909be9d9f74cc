/*
 * Skill that breathes fire at the target through a trigger. It turns toward the target and waits
 * startTime. If the caster is still alive, it shakes the camera and creates the trigger with
 * Property.parameters. That array is passed on to DragonBreath_Trigger and then to
 * DragonBreath_Buff. Index 0 is the hit damage, 1 and 2 are the burn lifetime and interval, and 3
 * is the burn damage.
 */
using System;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using Shared;
using UnityEngine;


public class DragonBreath : ActorScript, ISkillScript
{
	public enum Index
	{
		DamageRatio,
		LifeTime,
		RepeatTime,
		BuffDamageRatio
	}

	public DragonBreath()
	{
	}

	public Skill.Condition GetCondition()
	{
		return (base.IsTargetInRange(this.Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget);
	}

	public Skill.Condition GetAICondition()
	{
		return this.GetCondition();
	}

	public SkillProperty Property
	{
		get;
		set;
	}

	public MRCharacter Caster
	{
		set
		{
			base.SetOwner(value);
		}
	}

	public int AnimationCount
	{
		get
		{
			return 1;
		}
	}

	public string AnimationName
	{
		get
		{
			return this.Property.animation;
		}
	}

	public float Duration
	{
		get
		{
			return 0f;
		}
	}

	public void Begin()
	{
	}

	public void Update()
	{
	}

	public void End()
	{
		base.StopEffect();
	}

	public IEnumerator<CoroutinePhase> Coroutine()
	{
		base.PlayEffectOnce(this.Property.castingFX);
		base.PlaySound(this.Property.castingSFX);
		base.LookAtTarget();
		yield return Suspend.Do(this.Property.startTime);
		if (base.IsDead())
		{
			yield break;
		}
		MRUtil.ShakeCamera("strong");
		base.CreateTrigger(this.Property.trigger, this.Property.parameters);
		yield break;
	}
}
