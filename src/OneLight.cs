/*
 * Skill that waits startTime and, if the caster survives, moves the caster along positive z by
 * MoveDistance and spawns Property.trigger with the skill parameters. DamageRatio and BuffLifeTime
 * are not read here; they go to the trigger inside the parameter array.
 */
using UnityEngine;
using System.Collections;
using SharedEngine.Command;

public class OneLight : ActorScript, ISkillScript
{
	public enum Index
	{
		DamageRatio,
		BuffLifeTime,
		MoveDistance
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
			
		// Built before the wait as the constant (0, 0, 1), not taken from the caster's transform.
		Vector3 forward = Vector3.zero;
		forward.z = 1.0f;

		yield return Suspend.Do(Property.startTime);
		
		// 스킬 시전 시작
		PlaySound(Property.voiceSFX);
		PlayEffectOnce(Property.castingFX2);
		
		// 캐릭터가 죽었으면 중단
		if( IsDead() )
			yield break;

		// Whole-number parameter converted to float, so a value of 4 becomes 4.0.
		float distance = (float)Property.parameters[(int)Index.MoveDistance];
		
		PlaySound(Property.castingSFX);
		CreateMoveEvent(Actor.gameObject, forward, distance, 0.2f, 0.0f);
	
		// The trigger is created in the same step as the move event, right after it starts.
		CreateTrigger(Property.trigger, Property.parameters);
	}
	#endregion
}
