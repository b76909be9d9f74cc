/*
 * Crowd-control skill. After the start time, if the caster is still alive, it plays the second
 * casting effect and voice line. It then asks FindEnemiesExceptCharacter for TargetCount enemies
 * in range and adds IllusionDeath_Buff to each one. Every buff gets the full parameter array, from
 * which it reads its life and repeat times.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using System.Collections.Generic;
using UnityEngine;

public class IllusionDeath : ActorScript, ISkillScript
{
	/// <summary>
	/// Positions in Property.parameters: index 0 is read here, and indexes 1 and 2 by
	/// IllusionDeath_Buff.
	/// </summary>
	public enum Index {TargetCount, BuffLifeTime, BuffRepeatTime}
	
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
		
		yield return Suspend.Do(Property.startTime);
		if (IsDead())
			yield break;

		PlayEffectOnce(Property.castingFX2);
		PlaySound(Property.voiceSFX);
		
		int targetCount = Property.parameters[(int)Index.TargetCount];
		MRCharacter[] enemies = FindEnemiesExceptCharacter(Property.range, true,targetCount);
		
		foreach(MRCharacter enemy in enemies)
		{
			AddBuff(enemy, "IllusionDeath_Buff", Property.parameters);
		}

		// Ends the coroutine here; there is no further phase after the buffs are applied.
		yield break;
	}
}
