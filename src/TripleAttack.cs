/*
 * Single-target skill that captures and faces the current target, then waits startTime. If the
 * actor is still alive, it adds TripleAttack_Buff to that target and hits it three times, 0.1
 * seconds apart, with the DamageRatio parameter. Index matches TripleAttack_Buff.Index, so the
 * buff reads LifeTime and DefRatio from the same array.
 */
using System.Collections.Generic;
using UnityEngine;
using Engine = SharedEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Command;

public class TripleAttack : ActorScript, ISkillScript
{
	public SkillProperty Property { get; set; }
	public MRCharacter Caster { set { SetOwner(value); } }

	public int AnimationCount { get { return 1; } }
	public string AnimationName { get { return Property.animation; } }
	public float Duration { get { return 0f; } }

	public enum Index
	{
		DamageRatio,
		LifeTime,
		DefRatio,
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
		MRCharacter currentTarget = Actor.TargetCharacter;

		LookAtTarget();

		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);

		yield return Suspend.Do(Property.startTime);
		PlayEffectOnce(Property.castingFX2);
		PlaySound(Property.voiceSFX);
		if (IsDead())
		{
			yield break;
		}

		int damageRatio = Property.parameters[(int)Index.DamageRatio];

		PlayEffectOnce(Property.applyFX);
		// The buff goes on before the first hit, so all three hits land after its defense change.
		AddBuff(currentTarget, "TripleAttack_Buff", Property.parameters);

		for (int i = 0; i < 3; i++)
		{
			HitTarget(currentTarget, damageRatio, HitReason.Skill);
			yield return Suspend.Do(0.1f);
		}
	}
}
