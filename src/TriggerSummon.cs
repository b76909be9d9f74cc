/*
 * Summons a trigger once the current target is in range. It plays both casting effects, waits
 * startTime and plays the voice. Only if the actor is still alive does it play the casting sound
 * and apply effect and create Property.trigger with the skill's parameters; TriggerSummon_Trigger
 * reads slot 0 of those parameters as its damage ratio.
 */
using System.Collections.Generic;
using UnityEngine;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using Shared;

public class TriggerSummon : ActorScript, ISkillScript
{
	public SkillProperty Property { get; set; }
	public MRCharacter Caster { set { SetOwner(value); } }

	public int AnimationCount { get { return 1; } }
	public string AnimationName { get { return Property.animation; } }
	public float Duration { get { return 0f; } }
	
	public enum Index
	{
		AtkRatio,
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
		PlayEffectOnce(Property.castingFX);
		PlayEffectOnce(Property.castingFX2);
		yield return Suspend.Do(Property.startTime);

		// The voice plays before the death check, so it is heard even when the cast is cut off.
		PlaySound(Property.voiceSFX);

		if (IsDead())
		{
			yield break;
		}

		PlaySound(Property.castingSFX);
		PlayEffectOnce(Property.applyFX);
		CreateTrigger(Property.trigger, Property.parameters);
	}
}
