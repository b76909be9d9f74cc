/*
 * Stationary area trigger that reacts only to enemies and lasts Parameters[0]. Every Parameters[1]
 * it hits each enemy inside with damage ratio Parameters[2]. OnBegin attaches an effect to the
 * trigger object and OnEnd stops it; enter, leave and destroy events are ignored.
 */
using UnityEngine;
using SharedEngine.Game;

internal class PoisonPouch_Trigger: ActorScript, ITriggerScript {
	public GameObject OwnerObject {
		set { SetOwner(value); }
	}
	
	public Trigger Trigger {
		get;
		set;
	}

	public int[] Parameters {
		get;
		set;
	}
	
	public bool IsAutoMove {
		get { return false; }
	}
	
	public bool IsDestroyAtMaxVisitor {
		get { return true; }
	}
	
	public float LifeTime {
		get { return Parameters[0]; }
	}
	
	public int MaxVisitorCount {
		get { return 0; }
	}
	
	public Relation Relation {
		get { return Relation.Enemy; }
	}
	
	public float RepeatTime {
		get { return Parameters[1]; }
	}
	
	public float DelayTime {
		get { return 0; }
	}

	public void OnBegin() {
		PlayEffect(Trigger.gameObject, "fx_pc_assassin_posionpouch_01");
	}

	public void OnStart() {
	}
	
	public void OnUpdate() {
	}
	
	public void OnEnd() {
		StopEffect();
	}
	
	public void OnEnter(GameObject visitor) {
	}

	public void OnLeave(GameObject visitor) {
	}	

	public void OnRepeat(GameObject[] visitors) {
		int ratio = Parameters[2];
		// Each visitor in the array is hit once per repeat; this method does no death check.
		foreach (GameObject visitor in visitors) {
			HitTarget(visitor, ratio, HitReason.Normal, true);
		}
	}

	public void OnDestroy(GameObject[] visitors) {
	}
}
