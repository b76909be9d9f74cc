/*
 * Skill that, while the caster has a target within range, pulls up to TargetCount nearby enemies
 * onto the caster and then buffs and hits them. Coroutine plays the casting effects, finds enemies
 * within 15 units, makes each one target the caster and marks it, then waits 0.4 seconds and
 * startTime, stopping if the caster has died. Every enemy in the same array then gets
 * Maninjeg_Buff and a skill hit. Maninjeg_Buff reads its timings from the same parameter array
 * through this Index enum.
 */
using UnityEngine;
using System.Collections;
using SharedEngine.Command;

public class Maninjeg : ActorScript, ISkillScript
{
	/// <summary>
	/// Slot order of Property.parameters; Maninjeg_Buff reads BuffLifeTime and BuffRepeatTime
	/// through this enum, so reordering it shifts both classes.
	/// </summary>
	public enum Index
	{
		TargetCount,
		AtkRatio,
		BuffLifeTime,
		BuffRepeatTime
	}
	
	#region Implement ISkillScript
	public Skill.Condition GetCondition()
	{
		return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
	}
	
	public Skill.Condition GetAICondition()
	{
		return GetCondition();
	}
	
	public SkillProperty Property
	{
		get;
		set;
	}
	
	public MRCharacter Caster
	{
		set { SetOwner(value); }
	}
	
	public int AnimationCount
	{
		get { return 1; }
	}
	
	public string AnimationName
	{
		get { return Property.animation; }
	}
	
	public float Duration
	{
		get { return 0.0f; }
	}
	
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
	
	public System.Collections.Generic.IEnumerator<CoroutinePhase> Coroutine()
	{
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);
		
		// 스킬 대상 수
		int targetCount = Property.parameters[(int)Index.TargetCount];
		// 주변 적자 찾기
		MRCharacter[] enemies = FindEnemiesExceptCharacter(15.0f, true, targetCount);
		
		// Enemies that already target the actor skip only the retarget and marker here; they still
		// get the buff and hit at the end.
		foreach(MRCharacter enemy in enemies)
		{
			// 이미 나를 타겟하고 있으면 패스
			if( enemy.TargetCharacter == Actor )
				continue;
			
			// 나를 타겟으로 유도
			enemy.TargetCharacter = Actor;
			PlayEffectOnce(enemy.gameObject, "fx_ui_exclamation_01");
		}
		
		yield return Suspend.Do(0.4f);
		// Each death check stops only the steps after it; enemies retargeted before the caster
		// died stay retargeted.
		if( Actor.IsDead )
			yield break;
		PlayEffectOnce(Property.applyFX);
		
		yield return Suspend.Do(Property.startTime);
		if( Actor.IsDead )
			yield break;
		PlaySound(Property.voiceSFX);
		
		int atkRatio = Property.parameters[(int)Index.AtkRatio];
		
		// 주변 적에게 버프 적용 & 공격
		foreach(MRCharacter enemy in enemies)
		{
			AddBuff(enemy, "Maninjeg_Buff", Property.parameters);
			HitTarget(enemy, atkRatio, HitReason.Skill, true);
		}
	}
	#endregion
}
