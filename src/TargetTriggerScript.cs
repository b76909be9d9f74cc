/*
 * Exposes the owning actor's hit and trigger effect and sound names, and caches the MRCharacter
 * component of a target object that subclasses pass to SetTarget.
 */
using UnityEngine;

using SharedEngine.UI;

public class TargetTriggerScript : ActorScript {
	public string HitEffect1 {
		get {
			return Actor.HitEffect1;
		}
	}

	public string HitEffect2 {
		get {
			return Actor.HitEffect2;
		}
	}

	public string HitSound {
		get {
			return Actor.HitSound;
		}
	}

	public string TriggerEffect {
		get {
			return Actor.TriggerEffect;
		}
	}

	private MRCharacter target;
	public MRCharacter Target {
		get { return target; }
	}

	protected void SetTarget(GameObject targetObject) {
		// A null object leaves the previous target unchanged.
		if(null == targetObject)
			return;
		target = targetObject.GetComponent<MRCharacter>();
	}
}
