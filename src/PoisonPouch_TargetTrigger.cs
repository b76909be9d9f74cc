/*
 * Target-trigger script whose only work happens when its move ends. OnDoneMove creates
 * t_skill_poisonpouch_01 at the moving object's current position and passes its Parameters on.
 */
using UnityEngine;
using SharedEngine;
using SharedEngine.Game;

public class PoisonPouch_TargetTrigger: TargetTriggerScript, ITargetTriggerScript {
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
		CreateTrigger("t_skill_poisonpouch_01", TargetTrigger.transform.position, Parameters);
	}
}
