/*
 * Area skill that the player may always cast; the AI casts it only when a target is in range.
 * After the casting effects and the start time, if the caster is alive, it spawns its trigger. The
 * trigger goes at the target's position when a target exists, otherwise to CreateTrigger's
 * placement without a position.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using System.Collections.Generic;
using UnityEngine;

public class Meteor : ActorScript, ISkillScript
{
	/// <summary>
	/// Positions in the parameter array, which is handed whole to the trigger; this script reads
	/// none of them itself.
	/// </summary>
	public enum Index { TriggerLifeTime, TriggerRepeatTime, MeteoRange, DamageRatio}
	
	public Skill.Condition GetCondition()
	{
		return Skill.Condition.Available;
	}

	public Skill.Condition GetAICondition()
	{
		return IsTargetInRange(Property.range)? Skill.Condition.Available : Skill.Condition.NoTarget;
	}

	public SkillProperty Property{ get; set; }
	public MRCharacter Caster{ set { SetOwner(value); } }
	public int AnimationCount { get { return 1; } }
	public string AnimationName { get { return Property.animation; } }
	public float Duration{ get { return 0; } }
	
	public void Begin()
	{
	}
	
	public void Update()
	{
	}
	
	public void End()
	{
		StopEffect();
	}
	
	public IEnumerator<CoroutinePhase> Coroutine()
	{
		PlayEffectOnce(Property.castingFX);
		PlayEffectOnce(Property.castingFX2);
		PlaySound(Property.castingSFX);
		
		yield return Suspend.Do(Property.startTime);
		if (IsDead())
			yield break;
		
		// This branch lets a player cast with no target, since GetCondition always returns
		// Available.
		if(IsExistTarget() == false)
			CreateTrigger(Property.trigger, Property.parameters);
		else
			CreateTrigger(Property.trigger, Actor.TargetCharacter.transform.position, Property.parameters);
	}
}
