/*
 * Self-buff skill that the player can always cast, but the AI casts only when its target is within
 * Property.range. The coroutine plays two casting effects and a sound, then waits startTime. If
 * the caster survives, it adds PrimarySight_Buff with the skill parameters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class PrimarySight: ActorScript, ISkillScript {
	/// <summary>
	/// Positions that PrimarySight_Buff reads: lifetime at 0, critical bonus at 1.
	/// </summary>
	public enum Index: int {
		BuffLifeTime = 0,
		Critical = 1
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
		return Skill.Condition.Available;
	}
	
	public Skill.Condition GetAICondition() {
		return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
	}

	public void Begin() {
	}
	
	public void Update() {
	}
	
	public void End() {
		StopEffect();
	}

	public IEnumerator<CoroutinePhase> Coroutine() {
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);
		PlayEffectOnce(Property.castingFX2);
		yield return Suspend.Do(Property.startTime);
		if (IsDead()) {
			yield break;
		}		
		AddBuff("PrimarySight_Buff", Property.parameters);
	}
}
