/*
 * Waits the start delay and then, unless the actor has died, gives the caster VitaUnbeatable_Buff
 * and spawns Property.trigger, handing both the same Property.parameters array. Players may always
 * cast it, while the AI needs a target in range.
 */
using System.Collections.Generic;
using UnityEngine;
using Engine = SharedEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Command;

/// <summary>
/// Makes the caster take no damage with a buff and, at the same moment, spawns a damage zone from
/// the same parameters.
/// </summary>
public class VitaUnbeatable : ActorScript, ISkillScript
{
	public SkillProperty Property { get; set; }
	public MRCharacter Caster { set { SetOwner(value); } }

	public int AnimationCount { get { return 1; } }
	public string AnimationName { get { return Property.animation; } }
	public float Duration { get { return 0f; } }

	public enum Index
	{
		BuffLifeTime,
		DamageRatio,
	}

	public Skill.Condition GetCondition()
	{
		return Skill.Condition.Available;
	}
	/// <summary>
	/// Unlike GetCondition, the AI casts only while a target is in range.
	/// </summary>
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

		// This plays before the death check, so it shows even when the actor died during the
		// delay.
		PlayEffectOnce(Property.castingFX2);

		if (IsDead())
		{
			yield break;
		}

		// No wait separates these two calls, so the buff and the zone start in the same step.
		AddBuff("VitaUnbeatable_Buff", Property.parameters);
		CreateTrigger(Property.trigger, Property.parameters);
	}
}
