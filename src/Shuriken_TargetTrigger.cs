/*
 * Projectile script that hits Target with ratio Parameters[1] each time it arrives. While hits
 * remain from the Parameters[0] count set in OnBegin, it retargets the moving trigger to a random
 * enemy within 10, other than the one just hit. If no such enemy is found, the target is left
 * unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Game;

public class Shuriken_TargetTrigger: TargetTriggerScript, ITargetTriggerScript {
	private int m_targetCount;
	private List<MRCharacter> m_attackedTargets = new List<MRCharacter>();
	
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
		m_targetCount = Parameters[0];
		m_attackedTargets.Clear();
	}

	public void OnEnd() {
	}
	
	public void OnUpdate() {
	}

	public void OnDoneMove() {
		m_attackedTargets.Add(Target);
		int ratio = Parameters[1];
		HitTarget(Target, ratio, HitReason.Normal, true);
		
		PlayEffectOnce(Target.gameObject, "fx_pc_ninja_shuriken_hit_01");
		PlaySound("sfx_common_hit_claw_01");
		
		// With a count of 3, arrivals 1 and 2 retarget and the third returns here.
		--m_targetCount;
		if (m_targetCount <= 0) {
			return;
		}
		MRCharacter target = FindRandomEnemy(10, TargetTrigger.transform.position, false, new MRCharacter[] {Target});
		if (null != target) {
			TargetTrigger.Target = target.gameObject;
		}
	}		
}
