using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class Shuriken: ActorScript, ISkillScript {
	public enum Index: int {
		TargetCount = 0,
		DamageRatio = 1,
	}
	
	private const float MaxDistance = 5f;
	private const float DelayTime = 0.2f;
	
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
		MRCharacter currentTarget = Actor.TargetCharacter;
		
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);
		
		LookAtTarget();
		
		yield return Suspend.Do(Property.startTime);
		if (IsDead()) {
			yield break;
		}
		MRUtil.ShakeCamera("strong");
		// Uses the target captured before the wait, but measures distance after it, so movement
		// during startTime counts.
		float distance = (Actor.transform.position - currentTarget.transform.position).magnitude;	
		if (distance < MaxDistance) {
			//shadowkick
			PlayEffectOnce("fx_pc_ninja_shadowkick_02");
			PlaySound("sfx_pc_ninja_shadowkick_01");
			Actor.SetVisible(false);
			yield return Suspend.Do(DelayTime);
			Vector3 direction = (currentTarget.transform.position - Actor.transform.position).normalized;
			// direction is normalized, so newPos is exactly 10 units from the target on the
			// caster's side; from 3 units away, that is 7 units behind the caster's start.
			Vector3 newPos = currentTarget.transform.position - direction * 10;
			Vector3 validPos = GetValidPos(Actor.transform.position, newPos);
			// When GetValidPos changed the point, the result is nudged 1 unit toward the target.
			if (newPos != validPos) {
				validPos += direction * 1;
			}
			Actor.transform.forward = direction;
			// Warp moves the NavMeshAgent itself, so the agent's position changes together with
			// the transform.
			Actor.NavMeshAgent.Warp(validPos);
			Actor.SetVisible(true);
			yield return Suspend.Do(DelayTime);
			
			CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);
			yield return Suspend.Do(DelayTime / 2f);
		}
		else {
			CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);
		}
	}
}
