/*
 * Skill that draws aggro, then gives the caster a reflect buff. When cast, every enemy within 15
 * units that targets someone else switches to the caster. After startTime, if the caster is still
 * alive, it receives DamageReflector_Buff with Property.parameters. Index 0 is the buff lifetime
 * and index 1 is the value reflected per hit.
 */
using System;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using Shared;
using UnityEngine;


public class DamageReflector : ActorScript, ISkillScript
{
	public enum Index
	{
		BuffLIfeTime,
		DamageRatio
	}

	public DamageReflector()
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
		// Aggro is taken before the wait, so enemies turn to the caster even if it dies during
		// startTime.
		MRCharacter[] enemies = base.FindEnemies(15f, TargetSort.HP, true, -1, new MRCharacter[0]);
		foreach (MRCharacter enemy in enemies)
		{
			// Enemies already targeting the caster are skipped, so applyFX marks only the ones
			// newly pulled.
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
		base.AddBuff("DamageReflector_Buff", this.Property.parameters);
		yield break;
	}
}
