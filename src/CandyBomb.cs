/*
 * Skill that drops a trigger after a casting delay. Players can always use it, but the AI uses it
 * only when a target is within Property.range. The coroutine plays the casting effect and sound
 * and waits startTime. If the caster is still alive, it plays a sound and passes
 * Property.parameters to CreateTrigger. The trigger reads index 0 as its lifetime and index 1 as
 * its damage value.
 */
using System;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using Shared;
using UnityEngine;


public class CandyBomb : ActorScript, ISkillScript
{
	public enum Index
	{
		LifeTime,
		DamageRatio
	}

	public CandyBomb()
	{
	}

	/// <summary>
	/// Player use never depends on a target being present; only GetAICondition checks range.
	/// </summary>
	public Skill.Condition GetCondition()
	{
		return Skill.Condition.Available;
	}

	public Skill.Condition GetAICondition()
	{
		return (base.IsTargetInRange(this.Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget);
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
		base.PlaySound("sfx_pc_mechanic_candybomb_01");
		base.CreateTrigger(this.Property.trigger, this.Property.parameters);
		yield break;
	}
}
