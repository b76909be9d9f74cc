/*
 * Stationary area trigger that reacts only to enemies and lasts Parameters[0]. Every Parameters[1]
 * it hits each living character inside with damage ratio Parameters[3], with a fire hit effect and
 * sound per hit. OnBegin attaches fx_cm_skill_captain_02 to the trigger object and OnEnd stops it.
 */
using UnityEngine;
using SharedEngine.Game;

internal class captin_Trigger_cardmon: ActorScript, ITriggerScript {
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
		PlayEffect(Trigger.gameObject, "fx_cm_skill_captain_02");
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
		if (visitors.Length == 0) {
			return;
		}
		
		// Damage ratio is read from index 3; lifetime and repeat interval use 0 and 1.
		int ratio = Parameters[3];
		foreach (GameObject visitor in visitors) {
			// Every visitor must carry an MRCharacter; dead ones are skipped and get no hit,
			// effect or sound.
			MRCharacter enemy = visitor.GetComponent<MRCharacter>();
			if (enemy.IsDead) {
				continue;
			}
			
			HitTarget(visitor, ratio, HitReason.Normal, true);
			PlayEffectOnce(visitor, "fx_common_hit_fire_01");
			PlaySound("sfx_common_hit_fire_01");
		}
	}

	public void OnDestroy(GameObject[] visitors) {
	}
}
