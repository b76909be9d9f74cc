/*
 * Beam skill. It turns instantly toward the current target, plays two casting effects, and waits
 * the start time. If the caster is alive, it plays the apply sound, waits another half second,
 * then shakes the camera and spawns Laser_Trigger. Damage and knockback happen in that trigger.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using System.Collections.Generic;
using UnityEngine;

public class Laser : ActorScript, ISkillScript
{
	public enum Index { DamageRatio }
	
	public Skill.Condition GetCondition()
	{
		return IsTargetInRange(Property.range)? Skill.Condition.Available : Skill.Condition.NoTarget;
	}

	public Skill.Condition GetAICondition()
	{
		return GetCondition();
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
		MRCharacter currentTarget = Actor.TargetCharacter;
		
		LookAtTargetAtOnce(currentTarget);
		PlayEffectOnce(Property.castingFX);
		PlayEffectOnce(Property.castingFX2);
		PlaySound(Property.castingSFX);
		
		yield return Suspend.Do(Property.startTime);
		
		if(IsDead())
			yield break;
		// The apply sound plays half a second before the trigger is created, so the sound leads
		// the hit.
		PlaySound(Property.applySFX);
		
		yield return Suspend.Do(0.5f);
		// The trigger is created without a position argument, unlike JumpShot and Meteor, which
		// pass the target's position when they have one.
		MRUtil.ShakeCamera("strong");
		CreateTrigger(Property.trigger, Property.parameters);
	}
}
