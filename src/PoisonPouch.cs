/*
 * Targeted skill that launches a target trigger at the enemy picked at cast time. The player and
 * the AI can both cast it only when a target is within Property.range. The coroutine faces the
 * target and waits startTime. If the caster survives, it shakes the camera and creates
 * Property.targetTrigger toward that enemy, carrying the skill parameters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class PoisonPouch: ActorScript, ISkillScript {
	/// <summary>
	/// Positions in Property.parameters that PoisonPouch_Trigger reads: lifetime at 0, repeat
	/// interval at 1, damage ratio at 2.
	/// </summary>
	public enum Index: int {
		TriggerLifeTime = 0,
		TriggerRepeatTime = 1,
		DamageRatio = 2
	}
	
	public SkillProperty Property {
		get;
		set;
	}

	public MRCharacter Caster {
		set { SetOwner(value); }
	}

	public int AnimationCount {
		get { return 1; }
	}
	
	public string AnimationName {
		get { return Property.animation; }
	}

	public float Duration {
		get { return 0; }
	}

	public Skill.Condition GetCondition() {
		return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
	}
	
	public Skill.Condition GetAICondition() {
		return GetCondition();
	}

	public void Begin() {
	}
	
	public void Update() {
	}
	
	public void End() {
		StopEffect();
	}

	public IEnumerator<CoroutinePhase> Coroutine() {
		// Captured before the wait, so the trigger goes to the cast-time target even if
		// Actor.TargetCharacter changes during startTime.
		MRCharacter currentTarget = Actor.TargetCharacter;
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);
		LookAtTarget();
		yield return Suspend.Do(Property.startTime);
		if (IsDead()) {
			yield break;
		}
		MRUtil.ShakeCamera("strong");
		CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);	
	}
}
