/*
 * Skill that plays its casting effect, waits startTime and, if the caster is still alive, spawns
 * Property.trigger with the skill parameters. NamyWater_Trigger uses those parameters to damage
 * enemies, and NamyWater_Buff uses them to slow enemies. Both read them through NamyWater.Index.
 */
using UnityEngine;
using System.Collections;
using SharedEngine.Command;

public class NamyWater : ActorScript, ISkillScript
{
	/// <summary>
	/// Slot order shared with NamyWater_Trigger, which reads AtkRatio, and NamyWater_Buff, which
	/// reads BuffLifeTime and SpeedRatio.
	/// </summary>
	public enum Index
	{
		AtkRatio,
		BuffLifeTime,
		SpeedRatio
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
		
		yield return Suspend.Do(Property.startTime);
		
		// 스킬 시전 시작
		PlaySound(Property.voiceSFX);
		// The voice and apply effect play before the death check, so they still play if the caster
		// died during the wait.
		PlayEffectOnce(Property.applyFX);
		
		// 캐릭터가 죽었으면 중단
		if( IsDead() )
			yield break;
		
		PlaySound(Property.castingSFX);
		PlayEffectOnce(Property.applyFX);
		
		CreateTrigger(Property.trigger, Property.parameters);
	}
	#endregion
}
