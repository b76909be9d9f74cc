/*
 * Time trigger that lasts Parameters[1] and repeats at the owner's Status.AtkSpeed value. Each
 * repeat fires tt_skill_redalert_01, with effect and sound, at a live random enemy within 20 of
 * the trigger, then picks an enemy to aim at. OnUpdate waits DelayTime after each shot, then turns
 * the trigger toward that aim enemy.
 */
using UnityEngine;
using SharedEngine.Game;

internal class RedAlert_TimeTrigger: ActorScript, ITimeTriggerScript {
	private const float DelayTime = 0.1f;
	private MRCharacter m_target;
	private float m_elapsedTime;
	private float m_rotationTime = 0.3f;
	private float m_delayTime = DelayTime;

	public GameObject OwnerObject {
		set { SetOwner(value); }
	}
	
	public TimeTrigger TimeTrigger {
		get;
		set;
	}

	public int[] Parameters {
		get;
		set;
	}

	public float RepeatTime {
		get { return Actor.Status.AtkSpeed; }
	}

	public float LifeTime {
		get { return Parameters[1]; }
	}

	public void OnBegin() {
	}

	public void OnRepeat() {
		m_target = FindRandomEnemy(20, TimeTrigger.transform.position, true);
		if (null != m_target && !m_target.IsDead) {
			CreateTargetTrigger("tt_skill_redalert_01", Actor, m_target, TimeTrigger.transform.position, Parameters);
			PlayEffectOnce(TimeTrigger.gameObject, "fx_pc_mechanic_redalert_attack_01");
			PlaySound("sfx_pc_mechanic_redalert_01");
			
			// This second random pick only sets the aim for OnUpdate and may differ from the enemy
			// just fired at.
			m_target = FindRandomEnemy(20, TimeTrigger.transform.position, true);
			m_elapsedTime = 0;
			m_delayTime = DelayTime;
		}
	}

	public void OnUpdate() {
		m_delayTime -= Time.deltaTime;
		if (m_delayTime > 0) {
			return;
		}
		
		if (null == m_target) {
			return;
		}
		
		m_elapsedTime += Time.deltaTime;
		// Blend weight grows from 0 to 1 over m_rotationTime; after 0.15 of elapsed time it is
		// 0.5.
		float t = Mathf.Clamp(m_elapsedTime / m_rotationTime, 0, 1);
		Vector3 direction = m_target.transform.position - TimeTrigger.transform.position;
		TimeTrigger.transform.forward = Vector3.Lerp(TimeTrigger.transform.forward, direction, t);
	}
	
	public void OnEnd() {
	}
}
