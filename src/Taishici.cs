/*
 * Single-target skill that waits startTime and checks that the actor is alive. It then creates one
 * target trigger per TargetCount parameter, 0.1 seconds apart, all aimed at the target captured at
 * cast start. Each trigger starts 6 units above the actor and carries the skill's parameters for
 * Taishici_TargetTrigger to read.
 */
using UnityEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Command;

public class Taishici : ActorScript, ISkillScript
{
	public SkillProperty Property { get; set; }
	public MRCharacter Caster { set { SetOwner(value); } }

	public int AnimationCount { get { return 1; } }
	public string AnimationName { get { return Property.animation; } }
	public float Duration { get { return 0f; } }

	public enum Index
	{
		DamageRatio,
		TargetCount,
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
		MRCharacter target = Actor.TargetCharacter;

		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);
		yield return Suspend.Do(Property.startTime);

		if (IsDead())
		{
			yield break;
		}
		int targetCount = Property.parameters[(int)Index.TargetCount];
		PlayEffectOnce(Property.castingFX2);
		for (int i = 0; i < targetCount; i++)
		{
			// The origin is recomputed on each pass, so each trigger starts from wherever the
			// actor is at that moment.
			Vector3 origin = Actor.transform.position;
			origin.y += 6.0f;
			// Checked on every pass; Unity's overloaded equality also treats a destroyed character
			// as null, which ends the volley early.
			if (null == target)
			{
				yield break;
			}
			CreateTargetTrigger(Property.targetTrigger, Actor, target, origin, Property.parameters);

			yield return Suspend.Do(0.1f);
		}
	}
}
