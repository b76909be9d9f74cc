/*
 * Skill that fires a volley of ten triggers at the target it had when the cast began. Coroutine
 * plays castingFX2, waits Property.startTime, then plays the casting sound and effect. It turns
 * the caster toward the target at once and calls CreateTrigger ten times, 0.1 seconds apart.
 * Property.parameters goes to every trigger unchanged. A death check before each shot can cut the
 * volley short.
 */
using System;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using Shared;
using UnityEngine;


public class BulletStorm : ActorScript, ISkillScript
{
	public enum Index
	{
		DamageRatio
	}

	public BulletStorm()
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
		// The target is read once, before the wait, so the caster turns toward this character even
		// if its current target changes during startTime.
		MRCharacter currentTarget = base.Actor.TargetCharacter;
		base.PlayEffectOnce(this.Property.castingFX2);
		yield return Suspend.Do(this.Property.startTime);
		base.PlaySound(this.Property.castingSFX);
		base.PlayEffectOnce(this.Property.castingFX);
		if (base.IsDead())
		{
			yield break;
		}
		base.LookAtTargetAtOnce(currentTarget);
		// Ten shots spaced 0.1 s apart take about one second after startTime.
		for (int i = 0; i < 10; i++)
		{
			if (base.IsDead())
			{
				yield break;
			}
			base.CreateTrigger(this.Property.trigger, this.Property.parameters);
			yield return Suspend.Do(0.1f);
		}
		yield break;
	}
}
