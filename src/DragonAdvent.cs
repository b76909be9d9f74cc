/*
 * Self-buff skill that, after startTime, shakes the camera and adds DragonAdvent_Buff with
 * Property.parameters. The parameters are ordered as lifetime, attack speed, move speed and
 * critical. Players can always cast it. The AI holds off while the caster is below 20% of max HP;
 * the buff's Begin also takes HP.
 */
using System;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using Shared;
using UnityEngine;


public class DragonAdvent : ActorScript, ISkillScript
{
	public enum Index
	{
		LifeTime,
		AtkSpeed,
		MoveSpeed,
		Critical
	}

	public DragonAdvent()
	{
	}

	public Skill.Condition GetCondition()
	{
		return Skill.Condition.Available;
	}

	public Skill.Condition GetAICondition()
	{
		// For example, with MaxHP 1000 the AI stops choosing this skill once HP falls below 200.
		if (base.Actor.Status.HP < (float)base.Actor.Status.MaxHP * 0.2f)
		{
			return Skill.Condition.NoSituation;
		}
		return Skill.Condition.Available;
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
		yield return Suspend.Do(this.Property.startTime);
		if (base.IsDead())
		{
			yield break;
		}
		MRUtil.ShakeCamera("strong");
		base.AddBuff("DragonAdvent_Buff", this.Property.parameters);
		yield break;
	}
}
