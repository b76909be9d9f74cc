/*
 * Casts a buff skill. After the startTime wait, unless the caster has died, it adds
 * SpiritRapping_Buff with the whole Property.parameters array, so LifeTime, AtkSpeed and Critical
 * reach the buff at the positions Index names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;
using SharedEngine.Command;
using SharedEngine.Network;

public class SpiritRapping : ActorScript, ISkillScript
{
	#region Parameters
	public enum Index
	{
		LifeTime = 0,
		AtkSpeed = 1,
		Critical = 2,
	}

	public SkillProperty Property { get; set; }

	public MRCharacter Caster
	{
		set { SetOwner(value); }
	}

	public Skill.Condition GetCondition()
	{
		// Players may cast this in every case, while GetAICondition below lets the AI cast it only
		// when a target is within Property.range.
		return Skill.Condition.Available;
	}

	public Skill.Condition GetAICondition()
	{
		return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
	}

	public int AnimationCount
	{
		get { return 1; }
	}

	public string AnimationName
	{
		get { return Property.animation; }
	}

	public float Duration { get { return 0f; } }
	#endregion

	#region Basis
	public void Begin() {}

	public void Update() {}

	public void End()
	{
		StopEffect();
	}
	#endregion

	public IEnumerator<CoroutinePhase> Coroutine()
	{
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);

		yield return Suspend.Do(Property.startTime);

		if (IsDead())
			yield break;

		// Unlike the call in SlowMusic, this AddBuff call passes no character argument.
		AddBuff("SpiritRapping_Buff" , Property.parameters);
	}
}
