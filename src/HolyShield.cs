/*
 * Taunt skill that turns every enemy within 15 units onto the caster and marks each one with the
 * apply effect. After the start time, if the caster is still alive, it adds HolyShield_Buff with
 * this skill's parameters, which the buff reads as LifeTime and Shield. The player may cast it any
 * time; the AI waits until a target is in range.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using System.Collections.Generic;
using UnityEngine;

public class HolyShield : ActorScript, ISkillScript
{
	/// <summary>
	/// Positions in the parameter array that is passed on to HolyShield_Buff.
	/// </summary>
	public enum Index { LifeTime, Shield }
	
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
		PlaySound(Property.castingSFX);
		
		// The 15 radius is fixed and independent of Property.range, which only gates the AI.
		MRCharacter[] enemies = FindEnemies(15, TargetSort.Distance);
		foreach(MRCharacter enemy in enemies)
		{
			// Enemies already on the caster are skipped, so they get no repeat of the apply
			// effect.
			if(enemy.TargetCharacter == Actor)
				continue;
				
			enemy.TargetCharacter = Actor;
			PlayEffectOnce(enemy.gameObject, Property.applyFX);
		}
		
		yield return Suspend.Do(Property.startTime);

		if(IsDead())
			yield break;
		
		AddBuff("HolyShield_Buff", Property.parameters);
	}
}
