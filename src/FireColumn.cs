/*
 * Fire column skill that remembers the current target, faces it, waits the wind-up and spawns the
 * trigger at that target's position with the skill's parameters. FireColumn_Trigger deals
 * DamageRatio (index 0) when it is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

public class FireColumn : ActorScript, ISkillScript
{
	public enum Index
	{
		DamageRatio,
		TriggerLifeTime,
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
		MRCharacter currentTarget = this.Actor.TargetCharacter;
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);

		LookAtTarget();

		yield return Suspend.Do(Property.startTime);

		if (IsDead())
		{
			yield break;
		}

		// The reference was taken before the wait but the position is read now, so the column
		// lands where the target stands after the wind-up.
		CreateTrigger(Property.trigger, currentTarget.transform.position, Property.parameters);
	}
	#endregion
}
