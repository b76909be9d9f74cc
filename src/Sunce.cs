/*
 * Allows the cast only when a friend query within Property.range finds at least one character. The
 * coroutine then plays the casting effects and points each queried enemy's TargetCharacter at this
 * actor. After waiting startTime, it adds Sunce_Buff with the skill's parameters, but only if the
 * actor is still alive. Index mirrors Sunce_Buff.Index, so both read the same parameter array the
 * same way.
 */
using UnityEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Command;

public class Sunce : ActorScript, ISkillScript
{
	public SkillProperty Property { get; set; }
	public MRCharacter Caster { set { SetOwner(value); } }
	
	public int AnimationCount { get { return 1; } }
	public string AnimationName { get { return "skill"; } }
	public float Duration { get { return 0f; } }

	public Skill.Condition GetCondition()
	{
		// Any result makes the skill available; an empty array reports NoTarget.
		MRCharacter[] friends = FindFriends(Property.range, TargetSort.Invalid, true, -1);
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

	public enum Index
	{
		LifeTime,
		SpeedRatio,
		AtkRatio,
		DefAdd,
	}

	public System.Collections.Generic.IEnumerator<CoroutinePhase> Coroutine()
	{
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);
		MRCharacter[] enemies = FindEnemiesExceptCharacter(15.0f, true, 5);
		foreach (MRCharacter enemy in enemies)
		{
			// Enemies already targeting this actor are skipped, so the exclamation effect only
			// plays on those that switch target.
			if (enemy.TargetCharacter == Actor)
			{
				continue;
			}
			enemy.TargetCharacter = Actor;
			PlayEffectOnce(enemy.gameObject, "fx_ui_exclamation_01");
		}
		yield return Suspend.Do(Property.startTime);
		PlayEffectOnce(Property.castingFX2);
		PlaySound(Property.voiceSFX);
		if (IsDead())
		{
			yield break;
		}
		AddBuff("Sunce_Buff", Property.parameters);
	}
}
