/*
 * Chain skill that strikes up to Property.parameters[0] enemies one after another. For each, it
 * hides the caster and moves it next to the target. It then hits with ratio parameters[1], knocks
 * the target down for parameters[2] and shows the caster again. Enemies already hit are passed to
 * EnsureActorTarget as exclusions, so each is struck at most once. Duration reports 1 while the
 * chain runs and 0 once it ends or finds no target; End sets it back to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class ShadowKick: ActorScript, ISkillScript {
	public enum Index: int {
		TargetCount = 0,
		DamageRatio = 1,
		DownTime = 2
	}
	
	private const float DelayTime = 0.3f;
	private const float HitTime = 0.2f;
	private float m_duration = 1;
	/// <summary>
	/// Empty until the first hit sets it to Property.animation, so AnimationName returns an empty
	/// string before then.
	/// </summary>
	private string m_animationName = string.Empty;
	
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
		get { return m_animationName; }
	}

	public float Duration {
		get { return m_duration; }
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
		m_duration = 1;
	}

	public IEnumerator<CoroutinePhase> Coroutine() {
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);
		yield return Suspend.Do(Property.startTime);
		if (IsDead()) {
			yield break;
		}

		if (!EnsureActorTarget(Property.range)) {
			m_duration = 0;
			yield break;
		}

		int targetCount = Property.parameters[0];
		int downTime = Property.parameters[2];
		List<MRCharacter> hitCharacters = new List<MRCharacter>();
		for (int i = 0; i < targetCount; ++i) {
			// Stops early if the caster died during a pause or no enemy that hasn't been hit is
			// left in range.
			if (IsDead() || !EnsureActorTarget(Property.range, hitCharacters.ToArray())) {
				break;
			}			
			
			MRCharacter currentTarget = Actor.TargetCharacter;
			hitCharacters.Add(currentTarget);			
			
			PlayEffectOnce("fx_pc_ninja_shadowkick_02");
			PlaySound("sfx_pc_ninja_shadowkick_01");
			
			Actor.SetVisible(false);
			yield return Suspend.Do(DelayTime);
			Vector3 direction = (currentTarget.transform.position - Actor.transform.position);
			// direction is not normalized, so the step back scales with distance: from 5 units
			// away the caster lands 1 unit short of the target (5 × HitTime).
			Vector3 newPos = currentTarget.transform.position - direction * HitTime;
			Vector3 validPos = GetValidPos(Actor.transform.position, newPos);
			Actor.transform.position = validPos;
			Actor.transform.forward = direction;
			Actor.SetVisible(true);
			
			int damageRatio = Property.parameters[1];
			MRUtil.ShakeCamera("strong");
			HitTarget(currentTarget, damageRatio, HitReason.Normal, true);
			PlayEffectOnce("fx_pc_ninja_shadowkick_01");
			PlayEffectOnce(currentTarget.gameObject, "fx_pc_ninja_normal_hit_01");
			PlaySound("sfx_common_hit_claw_01");
			
			SetTargetAction(currentTarget, "Down");
			SetTargetDownTime(currentTarget, downTime);
			
			m_animationName = Property.animation;
			ResetAnimation();
	
			// No reset after the final hit, so the last victim stays the actor's target.
			if (i < targetCount - 1) {
				ResetTarget();
			}
			yield return Suspend.Do(HitTime);
		}		
		
		m_duration = 0;
	}
}
