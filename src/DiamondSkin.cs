/*
 * Skill that draws every enemy within 15 units onto the caster, then makes the caster immune to
 * damage through DiamondSkin_Buff. The aggro step runs immediately, before startTime. After the
 * wait, castingFX2 plays. If the caster is still alive, the buff is added with
 * Property.parameters, whose index 0 is the buff lifetime in seconds.
 */
using System;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using Shared;
using UnityEngine;


public class DiamondSkin : ActorScript, ISkillScript
{
	public enum Index
	{
		BuffLifeTime,
	}

	public DiamondSkin()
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
		// Enemies are sorted by HP, but every one found is processed, so the order does not change
		// the result.
		MRCharacter[] enemies = base.FindEnemies(15f, TargetSort.HP, true, -1, new MRCharacter[0]);
		foreach (MRCharacter enemy in enemies)
		{
			if (enemy.TargetCharacter != base.Actor)
			{
				enemy.TargetCharacter = base.Actor;
				base.PlayEffectOnce(enemy.gameObject, this.Property.applyFX);
			}
		}
		yield return Suspend.Do(this.Property.startTime);
		// This effect plays before the death check, so it appears even if the caster died during
		// the wait.
		base.PlayEffectOnce(this.Property.castingFX2);
		if (base.IsDead())
		{
			yield break;
		}
		base.AddBuff("DiamondSkin_Buff", this.Property.parameters);
		yield break;
	}
}
