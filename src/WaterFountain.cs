/*
 * Area skill that faces the target and waits startTime, stopping if the actor has died. It then
 * waits a further 1.5 seconds before playing the apply effect on the actor and creating
 * Property.trigger with the skill's parameters. Index gives the slot order WaterFountain_Trigger
 * reads: damage, lifetime, repeat time.
 */
using System.Collections.Generic;
using UnityEngine;
using Engine = SharedEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Command;

public class WaterFountain : ActorScript, ISkillScript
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
		RefeatTime,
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

		yield return Suspend.Do(1.5f);
		// The apply effect is attached to the actor's GameObject rather than played at a position.
		PlayEffectOnce(Actor.gameObject, Property.applyFX);
		CreateTrigger(Property.trigger, Property.parameters);
	}
}
