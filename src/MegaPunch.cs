/*
 * Drives a targeted skill that is usable only while a target is within Property.range. Its
 * coroutine plays casting effects, waits Property.startTime, strikes the captured target, spawns a
 * damage trigger at the target's position, and then buffs nearby friends with MegaPunch_Buff. Both
 * the trigger and the buff receive Property.parameters, whose slots the Index enum names.
 */
using System.Collections;
using System.Collections.Generic;

using SharedEngine.Game;
using SharedEngine.Command;

public class MegaPunch : ActorScript, ISkillScript
{
	/// <summary>
	/// Slot positions in Property.parameters: DamageRatio is 0, BuffLife is 1 and MoveSpeed is 2.
	/// </summary>
	public enum Index
	{
		DamageRatio,
		BuffLife,
		MoveSpeed,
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
		get { return 0; }
	}

	public Skill.Condition GetCondition()
	{
		return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
	}

	public Skill.Condition GetAICondition()
	{
		return GetCondition();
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

	public IEnumerator<CoroutinePhase> Coroutine()
	{
		// Captured before the first wait, so the effect and the trigger land on the target chosen
		// at cast time even if Actor.TargetCharacter changes during the suspends.
		var currentTarget = Actor.TargetCharacter;

		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);
		PlayEffectOnce(Property.castingFX2);
		LookAtTarget();

		yield return Suspend.Do(Property.startTime);

		if (IsDead())
			yield break;

		PlayEffectOnce(currentTarget.gameObject, Property.applyFX);

		yield return Suspend.Do(0.1f);

		MRUtil.ShakeCamera("strong");
		CreateTrigger(Property.trigger, currentTarget.transform.position, Property.parameters);

		yield return Suspend.Do(0.2f);

		if (IsDead())
			yield break;

		var friends = FindFriends(Property.range, TargetSort.Distance, true);
		foreach (var friend in friends)
		{
            AddBuff(friend, "MegaPunch_Buff", Property.parameters);
		}
	}
}
