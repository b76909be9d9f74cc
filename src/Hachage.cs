/*
 * Skill offered while a target is within Property.range. It plays casting effects and sound, waits
 * the wind-up and spawns the trigger with the skill's parameters, whose index 0 is DamageRatio.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

public class Hachage : ActorScript, ISkillScript
{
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

		PlaySound(Property.castingSFX);

		// Death is checked before and after the wait, so a caster that dies during the wind-up
		// does not spawn the trigger.
		if (IsDead())
		{
			yield break;
		}

		yield return Suspend.Do(Property.startTime);

		if (IsDead())
		{
			yield break;
		}


		// Property.parameters is passed unchanged, so the trigger script reads DamageRatio from
		// position 0.
		CreateTrigger(Property.trigger, Property.parameters);
	}
	#endregion
}
