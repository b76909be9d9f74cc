/*
 * Self-buff skill: it plays its casting effect and sound, then waits Property.startTime. If the
 * caster is still alive after the wait, it adds PerishTogether_Buff to the caster, passing the
 * skill's parameter array on. Begin and Update do nothing, and End stops any running effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class PerishTogether: ActorScript, ISkillScript {
	/// <summary>
	/// Positions in Property.parameters that PerishTogether_Buff reads: lifetime, HP ratio taken
	/// away, attack ratio added.
	/// </summary>
	public enum Index: byte {
		BuffTime = 0,
		HPRatio = 1,
		AtkRatio = 2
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
		return Skill.Condition.Available;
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
		yield return Suspend.Do(Property.startTime);
		// The caster can die during the start time, so this check follows the wait, and no buff is
		// applied in that case.
		if (IsDead()) {
			yield break;
		}		
		AddBuff("PerishTogether_Buff", Property.parameters);
	}
}
