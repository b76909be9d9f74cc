/*
 * Works in two steps. At once, every enemy within 15 that isn't already targeting the caster is
 * made to target it and gets Property.applyFX. After startTime, if the caster lives, it shakes the
 * camera and adds Shout_Buff to up to parameters[1] enemies within Property.range, found with
 * TargetSort.Distance. Players can always cast; the AI needs a target in range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class Shout: ActorScript, ISkillScript {
	public enum Index: int {
		StunTime = 0, 
		TargetCount = 1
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
		
		
		MRCharacter[] enemies = FindEnemies(15);
		foreach(MRCharacter enemy in enemies) {
			// Enemies already on the caster are skipped, so the apply effect plays only on newly
			// taunted ones.
			if(enemy.TargetCharacter == Actor) {
				continue;
			}
			enemy.TargetCharacter = Actor;
			PlayEffectOnce(enemy.gameObject, Property.applyFX);
		}
		
		yield return Suspend.Do(Property.startTime);
		if (IsDead()) {
			yield break;
		}
		MRUtil.ShakeCamera("strong");		
		int targetCount = Property.parameters[1];
		MRCharacter[] targets = FindEnemies(Property.range, TargetSort.Distance, true, targetCount);
		
		foreach (MRCharacter target in targets) {
			AddBuff(target, "Shout_Buff", Property.parameters);
		}
	}
}
