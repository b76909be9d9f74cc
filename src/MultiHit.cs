/*
 * Skill that faces the target, plays casting effects, waits startTime and then spawns
 * Property.trigger with the skill parameters. The trigger classes read those parameters through
 * MultiHit.Index, so this enum is their shared layout.
 */
using UnityEngine;
using System.Collections;
using SharedEngine.Command;

public class MultiHit : ActorScript, ISkillScript
{
	/// <summary>
	/// Slot order of the parameters passed to the trigger; the triggers divide LifeTime and
	/// RefeatTime by 10, so these are stored in tenths of a second.
	/// </summary>
	public enum Index
	{
		DamageRatio,
		LifeTime,
		RefeatTime,
		Distance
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
	
	public  int AnimationCount
	{
		get { return 1; }
	}
	
	public  string AnimationName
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
		LookAtTarget();
		
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);
		
		yield return Suspend.Do(Property.startTime);
		
		// 스킬 시전시작
		PlayEffectOnce(Property.castingFX2);
		PlaySound(Property.voiceSFX);
		
		// 캐릭터가 죽었다면 중단
		if( IsDead() )
			yield break;
		
		// The death check comes after the start-time voice and effect, so those still play for a
		// caster who died during the wait; only the apply effect and the trigger are skipped.
		PlayEffectOnce(Actor.gameObject, Property.applyFX);
		
		// 스킬 적용
		CreateTrigger(Property.trigger, Property.parameters);
	}
	#endregion
}
