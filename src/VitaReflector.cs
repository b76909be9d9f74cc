/*
 * Skill that plays its casting effects and waits startTime. If the actor is still alive, it adds
 * VitaReflector_Buff with the skill's parameters. The normal condition is always Available, while
 * the AI condition also requires the current target in range. VitaReflector_Buff reads Index for
 * its lifetime and damage ratio.
 */
using System.Collections.Generic;
using UnityEngine;
using Engine = SharedEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Command;

public class VitaReflector : ActorScript, ISkillScript
{
	public SkillProperty Property { get; set; }
	public MRCharacter Caster { set { SetOwner(value); } }

	public int AnimationCount { get { return 1; } }
	public string AnimationName { get { return Property.animation; } }
	public float Duration { get { return 0f; } }

	public enum Index
	{
		BuffLIfeTime,
		DamageRatio,
	}

	public Skill.Condition GetCondition()
	{
		return Skill.Condition.Available;
	}
	public Skill.Condition GetAICondition()
	{
		return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
	}

	public void Begin() { }
	public void Update() { }

	public void End() { StopEffect(); }

	public System.Collections.Generic.IEnumerator<CoroutinePhase> Coroutine()
	{
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);
		yield return Suspend.Do(Property.startTime);

		if (IsDead())
		{
			yield break;
		}

		AddBuff("VitaReflector_Buff", Property.parameters);
	}
}
