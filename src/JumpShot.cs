/*
 * Area skill that records the current target and faces it, then waits the start time. If the
 * caster is alive, it shakes the camera and spawns JumpShot_Trigger at the recorded target's
 * position. Index lists the parameter positions that the trigger reads.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using System.Collections.Generic;
using UnityEngine;

public class JumpShot : ActorScript, ISkillScript
{
	public enum Index { DamageRatio, LifeTime, RefeatTime, Distance }
	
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
		// Captured before the wait, but its position is read only after the wait, so the trigger
		// lands where that character stands at release.
		MRCharacter curretTarget = Actor.TargetCharacter;
		
		LookAtTarget();
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);
		
		yield return Suspend.Do(Property.startTime);
		
		// The second effect plays before the death check, so it shows even if the caster has just
		// died.
		PlayEffectOnce(Property.castingFX2);
		
		if(IsDead())
			yield break;
		
		MRUtil.ShakeCamera("strong");
		CreateTrigger(Property.trigger, curretTarget.transform.position, Property.parameters);
	}
}
