/*
 * Taunt-and-strike skill. It faces the target and turns every enemy within 15 units onto the
 * caster, marking each with the apply effect. After the start time, if the caster is alive, it
 * shakes the camera and spawns HolyStrike_Trigger, which deals the damage.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using System.Collections.Generic;
using UnityEngine;

public class HolyStrike : ActorScript, ISkillScript
{
	public enum Index { DamageRatio, DownTime }
	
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
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);
		LookAtTarget();
		
		// The fixed 15 radius is separate from Property.range, which only gates casting.
		MRCharacter[] enemies = FindEnemies(15, TargetSort.Distance);
		foreach(MRCharacter enemy in enemies)
		{
			// Enemies already targeting the caster are left alone, so they get no second apply
			// effect.
			if(enemy.TargetCharacter == Actor)
				continue;
				
			enemy.TargetCharacter = Actor;
			PlayEffectOnce(enemy.gameObject, Property.applyFX);
		}
		
		yield return Suspend.Do(Property.startTime);

		if(IsDead())
			yield break;

		MRUtil.ShakeCamera("strong");
		// The trigger receives the whole parameter array and reads DamageRatio from it.
		CreateTrigger(Property.trigger, Property.parameters);
	}
}
