/*
 * After the casting wait, places Property.parameters[0] time triggers evenly on a circle of radius
 * Distance around the caster, each with a one-shot effect. A NavMesh raycast from the caster to
 * each point moves any point behind an obstacle back to where the path is blocked. Players can
 * always cast; the AI needs a target in range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class RedAlert: ActorScript, ISkillScript {
	public enum Index: int {
		TriggerCount = 0,
		TriggerLifeTime = 1,
		DamageRatio = 2,
	}
	
	private const float Distance = 3;
	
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
		yield return Suspend.Do(Property.startTime);
		if (IsDead()) {
			yield break;
		}
		
		int triggerCount = Property.parameters[0];
		// Step in degrees: with 4 triggers it is 90, giving points at 0, 90, 180 and 270. A count
		// of 0 makes this float division infinite, but then the loop never runs.
		float angle = 360f / triggerCount;
		for (int i = 0; i < triggerCount; ++i) {
			Vector3 position = Vector3.zero;
			// Degrees to radians. Sin feeds x and cos feeds z, so i = 0 lands 3 units along +z and
			// i = 1 of 4 lands 3 units along +x.
			float newAngle = angle * i / 180 * Mathf.PI;
			position.x = Distance * Mathf.Sin(newAngle);
			position.z = Distance * Mathf.Cos(newAngle);
			position += Actor.transform.position;
			
			TimeTrigger timeTrigger = null;
			
			NavMeshHit hitInfo;
            // NavMesh.Raycast returns true when the straight path is cut off; the trigger then
            // goes at hitInfo.position, where the path was blocked.
            if (NavMesh.Raycast(Actor.transform.position, position, out hitInfo, 1)) {
                timeTrigger = CreateTimeTrigger(Property.targetTrigger, hitInfo.position, Property.parameters);
            }
			else{
				timeTrigger = CreateTimeTrigger(Property.targetTrigger, position, Property.parameters);
			}
			
			PlayEffectOnce(timeTrigger.gameObject, "fx_pc_mechanic_redalert_01");
		}
	}
}
