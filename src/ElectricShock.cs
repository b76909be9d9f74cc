/*
 * Casts a self buff: the coroutine plays the casting effect and sound, waits startTime, and adds
 * ElectricShock_Buff with the skill's parameters only if the caster is still alive. The buff
 * raises attack speed and lowers it again when it ends.
 */
using System;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using Shared;
using UnityEngine;


/// <summary>
/// Self buff that raises attack speed for a time.
/// </summary>
public class ElectricShock : ActorScript, ISkillScript
{
	public enum Index
	{
		BuffLifeTime,
		AtkSpeedRatio
	}

	public ElectricShock()
	{
	}

	public Skill.Condition GetCondition()
	{
		// Player cast always succeeds; only the AI checks range.
		return Skill.Condition.Available;
	}

	public Skill.Condition GetAICondition()
	{
		// The AI check compares the target against Property.range; an out-of-range target gives
		// NoTarget.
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
		// If the caster dies during the wind-up, no buff is added, though the casting effect and
		// sound have already played.
		yield return Suspend.Do(this.Property.startTime);
		if (base.IsDead())
		{
			yield break;
		}
		// parameters: [0] lifetime in seconds, [1] attack speed ratio.
		base.AddBuff("ElectricShock_Buff", this.Property.parameters);
		yield break;
	}
}
