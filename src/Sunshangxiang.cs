/*
 * Single-target skill that is available when the current target is in range. The coroutine
 * captures that target, faces it and waits startTime. If the actor is still alive, it moves the
 * actor and then deals ten hits 0.1 seconds apart using the DamageRatio parameter.
 */
using System.Collections.Generic;
using UnityEngine;
using Engine = SharedEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Command;

public class Sunshangxiang : ActorScript, ISkillScript
{
	public SkillProperty Property { get; set; }
	public MRCharacter Caster { set { SetOwner(value); } }

	public int AnimationCount { get { return 1; } }
	public string AnimationName { get { return "skill"; } }
	public float Duration { get { return 0f; } }

	public enum Index
	{
		DamageRatio,
		Distance,
	}

	public Skill.Condition GetCondition()
	{
		return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
	}
	public Skill.Condition GetAICondition() { return GetCondition(); }

	public void Begin() { }
	public void Update() { }

	public void End() { StopEffect(); }

	public System.Collections.Generic.IEnumerator<CoroutinePhase> Coroutine()
	{
		// The target is captured before the wait, so the hits go to this character even if
		// Actor.TargetCharacter changes meanwhile.
		MRCharacter currentTarget = Actor.TargetCharacter;
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);

		LookAtTarget();

		PlayEffectOnce(Property.castingFX2);
		yield return Suspend.Do(Property.startTime);
		PlaySound(Property.voiceSFX);
		if (IsDead())
		{
			yield break;
		}

		float distance = Property.parameters[(int)Index.Distance];
		int damageRatio = Property.parameters[(int)Index.DamageRatio];

		Vector3 forward = Vector3.zero;
		forward.z = 1f;
		// Moves along the vector (0,0,1) by the Distance parameter, converted from int to float;
		// for example, a parameter of 3 gives 3f.
		CreateMoveEvent(Actor.gameObject, forward, distance, 0.05f, 0);

		PlayEffectOnce(currentTarget.transform.position, "fx_cm_sunshangxiang_skillhit_01");
		// The hit effect plays once first; ten hits with 0.1 s pauses follow, about one second in
		// all.
		for (int i = 0; i < 10; i++)
		{
			HitTarget(currentTarget, damageRatio, HitReason.Skill);
			yield return Suspend.Do(0.1f);
		}
	}
}
