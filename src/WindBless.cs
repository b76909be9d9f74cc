using System.Collections.Generic;
using UnityEngine;
using Engine = SharedEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Command;

/// <summary>
/// Buffs the caster, then up to 6 random friends in range, with WindBless_Buff.
/// </summary>
public class WindBless : ActorScript, ISkillScript
{
	public SkillProperty Property { get; set; }
	public MRCharacter Caster { set { SetOwner(value); } }

	public int AnimationCount { get { return 1; } }
	public string AnimationName { get { return "skill"; } }
	public float Duration { get { return 0f; } }
	
	public enum Index
	{
		DefRatio,
		AtkSpeedRatio,
		MoveSpeedRatio,
		LifeTime,
	}

	public Skill.Condition GetCondition()
	{
		// Usable while any friend is in range.
		MRCharacter[] friends = FindFriends(Property.range, TargetSort.Invalid, false, -1);
		if (friends.Length != 0)
		{
			return Skill.Condition.Available;
		}

		return Skill.Condition.NoTarget;
	}

	public Skill.Condition GetAICondition() { return GetCondition(); }

	public void Begin() { }
	public void Update() { }

	public void End() { StopEffect(); }

	public System.Collections.Generic.IEnumerator<CoroutinePhase> Coroutine()
	{
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);
		yield return Suspend.Do(Property.startTime);

		PlayEffectOnce(Property.castingFX2);
		PlaySound(Property.voiceSFX);
		if (IsDead())
		{
			yield break;
		}

		AddBuff("WindBless_Buff", Property.parameters);

		// Fixed at 7, so the early exit below never triggers; the caster takes one of the 7 slots.
		int targetCount = 7;
		if (targetCount == 1)
		{
			yield break;
		}
		// The caster was already buffed, so one fewer friend is requested.
		MRCharacter[] friends = FindFriends(Property.range, TargetSort.Invalid, true, targetCount-1);
		foreach (MRCharacter friend in friends)
		{
			AddBuff(friend, "WindBless_Buff", Property.parameters);
		}
	}
}
