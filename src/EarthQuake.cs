/*
 * Skill that draws nearby enemies onto the caster, then knocks a limited number of them down. When
 * cast, every enemy within 15 units switches its target to the caster. After startTime, if the
 * caster is still alive, it shakes the camera. It then picks up to parameters[0] enemies within
 * Property.range, sorted by HP, and gives each a 0.5-second down time, a "Down" action and
 * applyFX.
 */
using System;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using Shared;
using UnityEngine;


public class EarthQuake : ActorScript, ISkillScript
{
	public enum Index
	{
		TargetCount,
		DownTime,
	}

	public EarthQuake()
	{
	}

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
		MRCharacter[] enemies = base.FindEnemies(15f, TargetSort.HP, true, -1, new MRCharacter[0]);
		foreach (MRCharacter enemy in enemies)
		{
			// Only enemies newly pulled onto the caster get applyFX here.
			if (enemy.TargetCharacter != base.Actor)
			{
				enemy.TargetCharacter = base.Actor;
				base.PlayEffectOnce(enemy.gameObject, this.Property.applyFX);
			}
		}
		yield return Suspend.Do(this.Property.startTime);
		if (base.IsDead())
		{
			yield break;
		}
		MRUtil.ShakeCamera("strong");
		int targetCount = this.Property.parameters[0];
		// A second search runs after the wait, with a different radius and a count limit. It can
		// therefore pick enemies that the first step did not pull, and skip some that it did.
		MRCharacter[] targets = base.FindEnemies(this.Property.range, TargetSort.HP, true, targetCount, new MRCharacter[0]);
		foreach (MRCharacter target in targets)
		{
			// The down time is set before the Down action is issued.
			base.SetTargetDownTime(target, 0.5f);
			base.SetTargetAction(target, "Down");
			base.PlayEffectOnce(target.gameObject, this.Property.applyFX);
		}
		yield break;
	}
}
