/*
 * When its move ends, it hits its target with damage ratio Parameters[2] and plays a hit effect on
 * it. It skips both if the target is gone or already dead.
 */
using UnityEngine;
using SharedEngine;
using SharedEngine.Game;

public class RedAlert_TargetTrigger: TargetTriggerScript, ITargetTriggerScript {
	public int[] Parameters {
		get;
		set;
	}

	public TargetTrigger TargetTrigger {
		get;
		set;
	}
	
	public GameObject OwnerObject {
		set { SetOwner(value); }
	}
	
	public GameObject TargetObject {
		set { SetTarget(value); }
	}

	public void OnBegin() {
	}

	public void OnEnd() {
	}
	
	public void OnUpdate() {
	}

	public void OnDoneMove() {
		// The target can be removed or killed while the trigger is still moving.
		if (null == Target) {
			return;
		}
		if (Target.IsDead) {
			return;
		}
		
		int ratio = Parameters[2];
		HitTarget(Target, ratio, HitReason.Normal, true);
		
		PlayEffectOnce(Target.gameObject, "fx_pc_mechanic_terret_hit_01");
	}
}
