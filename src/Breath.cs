/*
 * Boss breath skill that is offered only while a target is within Property.range. After the
 * wind-up it spawns Property.trigger with the skill's parameters, and Breath_Trigger reads the
 * damage value from them when enemies enter.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

public class Breath : ActorScript, ISkillScript
{
	/// <summary>
	/// Positions in Property.parameters: DamageRatio (0) is the value Breath_Trigger.OnEnter reads
	/// as damage.
	/// </summary>
	public enum Index
	{
		DamageRatio,
	};

	public Skill.Condition GetCondition()
	{
		return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
	}

	public Skill.Condition GetAICondition()
	{
		return GetCondition();
	}

	#region ISkillScript implementation

	public SkillProperty Property { get; set; }

	public MRCharacter Caster { set { SetOwner(value); } }

	public int AnimationCount { get { return 1; } }

	public string AnimationName { get { return Property.animation; } }

	public float Duration { get { return 0f; } }

	public void Begin()
	{
	}

	public void Update()
	{
	}

	public void End()
	{
		StopEffect();
	}

	#endregion

	#region IEnumarator<CoroutinePhase> Implementation
	public IEnumerator<CoroutinePhase> Coroutine()
	{
		PlayEffectOnce(Property.castingFX);
		PlayEffectOnce(Property.castingFX2);
		PlaySound(Property.castingSFX);

		LookAtTarget();

		yield return Suspend.Do(Property.startTime);

		// The death check comes after the wait, so a caster killed during the startTime wind-up
		// plays no apply sound or effect and spawns no trigger.
		if (true == IsDead())
		{
			yield break;
		}

		PlaySound(Property.applySFX);
		PlayEffectOnce("fx_mt_boss_lord_breath_01");
		CreateTrigger(Property.trigger, Property.parameters);
	}
	#endregion
}
