/*
 * Skill that, with its target in range, plays casting effects, shakes the camera and faces the
 * target, waits the start time, then spawns a damage trigger and heals nearby friends. Begin fades
 * the right-hand part out; it fades back in as the trigger is created. If the caster dies during
 * the wind-up, the coroutine ends before the trigger and heals. The whole parameter array goes to
 * the trigger, which reads DamageRatio, while the heal reads HealRatio.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using System.Collections.Generic;
using UnityEngine;

public class HolyHammer : ActorScript, ISkillScript
{
	
	/// <summary>
	/// Positions in Property.parameters, shared with HolyHammer_Trigger: index 0 is read there,
	/// index 1 here.
	/// </summary>
	public enum Index { DamageRatio, HealRatio }
	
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
		Actor.PartsSystem.GetParts(SlotType.RightHand).FadeOut(0.5f);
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

		PlayEffectOnce(Property.castingFX);
		PlayEffectOnce(Property.castingFX2);
		PlaySound(Property.castingSFX);
		MRUtil.ShakeCamera("strong");
		LookAtTargetAtOnce(currentTarget);
		
		yield return Suspend.Do(Property.startTime);

		// The apply effect plays before the death check, so it shows even if the caster died
		// during the wait.
		PlayEffectOnce(Property.applyFX);
		
		if(IsDead())
			yield break;
		
		// HealRatio is applied to the caster's Def by HealType.Def.
		int healRatio = Property.parameters[(int)Index.HealRatio];
		
		// Friends are fixed here, before the half-second pause, so a friend who walks into range
		// during the pause is not healed.
		MRCharacter[] friends = FindFriends(Property.range, TargetSort.Distance);
		CreateTrigger(Property.trigger, Property.parameters);
		Actor.PartsSystem.GetParts(SlotType.RightHand).FadeIn(0.5f);
		
		yield return Suspend.Do(0.5f);
		
		foreach(MRCharacter friend in friends)
		{
			HealTarget(friend, HealType.Def, healRatio);
			PlayEffectOnce(friend.gameObject, "fx_common_buff_heal_01");
		}
	}
}
