/*
 * Group heal that the player may always cast; the AI casts it only when some friend in range is
 * below 15% of max HP. After the start time, if the caster is alive, it shakes the camera and
 * heals every friend found in range using HealType.MaxHP at ratio 100, with the apply effect on
 * each.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using System.Collections.Generic;
using UnityEngine;

public class HolySpiritLight : ActorScript, ISkillScript
{
	public enum Index { AtkRatio }
	
	public Skill.Condition GetCondition()
	{
		return Skill.Condition.Available;	
	}

	public Skill.Condition GetAICondition()
	{
		// The list is scanned in distance order, but any single friend meeting the threshold makes
		// the skill available.
		MRCharacter[] friends = FindFriends(Property.range, TargetSort.Distance);

		foreach(MRCharacter friend in friends)
		{
			// Strictly below: with MaxHP 1000 the limit is 150, so HP 149 qualifies and HP 150
			// does not.
			if(friend.Status.HP < friend.Status.MaxHP * 0.15f)
				return Skill.Condition.Available;
		}

		return Skill.Condition.NoTarget;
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
		
		if(IsDead())
			yield break;
		
		// Friends are gathered after the wind-up, so whoever is in range at release is healed.
		// The HP sort only orders them; every one found is healed.
		MRCharacter[] friends = FindFriends(Property.range, TargetSort.HP);
		

		MRUtil.ShakeCamera("strong");
		foreach(MRCharacter friend in friends)
		{
			HealTarget(friend, HealType.MaxHP, 100);
			PlayEffectOnce(friend.gameObject, Property.applyFX);
		}
	}
}
