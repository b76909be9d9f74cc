/*
 * Heals up to TargetCount friends in range, taken in the order FindFriends returns them when
 * sorted by HP. Each heal is based on the caster's attack, scaled by AtkRatio.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;


// 치유의 기도
public class FirstAid : ActorScript, ISkillScript
{
	public enum Index
	{
        TargetCount = 0,
        AtkRatio = 1,
	}

    public FirstAid()
    {
    }

	public Skill.Condition GetCondition()
	{
		return Skill.Condition.Available;
	}

	public Skill.Condition GetAICondition()
	{
		var friends = FindFriends(Property.range, TargetSort.HP);
		foreach (MRCharacter friend in friends)
		{
			// A friend counts as hurt below 99% of max HP; with MaxHP 1000 that means HP under
			// 990.
			if (friend.Status.HP < (friend.Status.MaxHP * 0.99f))
			{
				return Skill.Condition.Available;
			}
		}
		return Skill.Condition.NoTarget;
	}

	public SkillProperty Property { get; set; }
	public MRCharacter Caster { set { SetOwner(value); } }
	public int AnimationCount { get { return 1; } }
    public string AnimationName { get { return Property.animation; } }
    public float Duration { get { return 0f; } }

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

		// These play before the death check, so they still fire if the caster dies during
		// startTime.
		PlayEffectOnce(Property.castingFX2);
		PlaySound(Property.voiceSFX);

		if (IsDead())
		{
			yield break;
		}


		var atkRatio = Property.parameters[(int)Index.AtkRatio];
		var targetCount = Property.parameters[(int)Index.TargetCount];
		var friends = FindFriends(Property.range, TargetSort.HP);
		var healCount = 0;
		foreach (MRCharacter friend in friends)
		{
			// With TargetCount 3 and five friends found, only the first three are healed; with two
			// found, both are.
			if (healCount >= targetCount) break;
			HealTarget(friend, HealType.Atk, atkRatio);
			PlayEffectOnce(friend.gameObject, Property.applyFX);
			healCount++;
		}
	}
}
