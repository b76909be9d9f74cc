/*
 * Skill that fires a target trigger at the current target, and one more at each of up to
 * TargetCount-1 other enemies when TargetCount is not 1. The target and the spawn point are both
 * captured before the startTime wait. The spawn point is the caster's position raised on y by
 * TriggerPosition. If the caster dies during the wait, no shot is fired.
 */
using UnityEngine;
using System.Collections;
using SharedEngine.Command;

public class MultiShot : ActorScript, ISkillScript
{
	public enum Index
	{
		TargetCount,
		DamageRatio,
		TriggerPosition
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
		get { return "skill"; }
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
		MRCharacter currentTarget = Actor.TargetCharacter;
		// Whole units added to y: a value of 2 turns a caster at y=0 into a spawn point at y=2.
		// The point is taken before the wait, so moving during the wait does not shift it.
		int triggerPosition = Property.parameters[(int)Index.TriggerPosition];
		
		Vector3 newPos = Actor.transform.position;
		newPos.y += triggerPosition;
		
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);
		PlayEffectOnce(Property.applyFX);
		
		yield return Suspend.Do(Property.startTime);
		
		// 스킬 시전시작
		PlayEffectOnce(Property.castingFX2);
		PlaySound(Property.voiceSFX);
		
		// 캐릭터가 죽었다면 중단
		if( IsDead() )
			yield break;
		
		
		// 총알 생성
		CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, newPos, Property.parameters);
		
		int targetCount = Property.parameters[(int)Index.TargetCount];
		// With TargetCount 3, the search below asks for two more enemies within 15 units, nearest
		// first, leaving out the first target; it may find fewer.
		if( targetCount == 1)
			yield break;
		
		MRCharacter[] targets = FindEnemies(15.0f, TargetSort.Distance, true, targetCount-1, new MRCharacter[]{currentTarget});
		foreach(MRCharacter target in targets)
		{
			// 총알 생성
			CreateTargetTrigger(Property.targetTrigger, Actor, target, newPos, Property.parameters);
		}
		
	}
	#endregion
}
