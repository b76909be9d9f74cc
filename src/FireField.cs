/*
 * Fire field skill that picks the first Character within 100 units as the actor's target, waits
 * the wind-up and spawns the trigger at that target's position. Its parameters hold the trigger
 * lifetime (0), the repeat time in tenths (1) and the damage (2), which FireField_Trigger reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

public class FireField : ActorScript, ISkillScript
{
	public enum Index
	{
		TriggerLifeTime,
		TriggerRepeatTime,
		DamageRatio,
	};

	public Skill.Condition GetCondition()
	{
		//타겟 100미터 내탐색
		MRCharacter[] enemies = FindEnemies(100f, TargetSort.Distance, true);

		// This search returns on the first Character, so the earliest one in the distance-sorted
		// result is kept.
		foreach (MRCharacter each in enemies)
		{
			if (each is Character)
			{
				this.Actor.TargetCharacter = each;
				return Skill.Condition.Available;
			}
		}

		return Skill.Condition.NoTarget;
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
		MRCharacter currentTarget = this.Actor.TargetCharacter;
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);

		yield return Suspend.Do(Property.startTime);

		// castingFX2 plays after the wait but before the death check, so it shows even if no
		// trigger follows.
		PlayEffectOnce(Property.castingFX2);

		if (IsDead())
		{
			yield break;
		}

		CreateTrigger(Property.trigger, currentTarget.transform.position, Property.parameters);
	}
	#endregion
}
