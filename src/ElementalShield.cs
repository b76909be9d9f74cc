/*
 * Shield skill that remembers the actor's target before the wind-up, then adds
 * ElementalShield_Buff to that target and to up to six enemies found within Property.range. The
 * buff reads its lifetime from Parameters[0].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

public class ElementalShield : ActorScript, ISkillScript
{
	public enum Index
	{
		LifeTime,
	};
	private const int CardMonCount = 6;
	public Skill.Condition GetCondition()
	{
		return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
	}

	public Skill.Condition GetAICondition()
	{
		return GetCondition();
	}

	#region ISkillScript implementation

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

	#endregion

	#region IEnumarator<CoroutinePhase> Implementation
	public IEnumerator<CoroutinePhase> Coroutine()
	{
		// The target is captured before the wait, so the buff goes to whoever was targeted when
		// casting started, even if TargetCharacter changes meanwhile.
		MRCharacter currentTarget = this.Actor.TargetCharacter;

		PlayEffectOnce(Property.castingFX);

		PlaySound(Property.castingSFX);

		yield return Suspend.Do(Property.startTime);

		if (IsDead())
		{
			yield break;
		}

		AddBuff(currentTarget, "ElementalShield_Buff", Property.parameters);

		// currentTarget is passed as an extra argument to the search, and CardMonCount caps the
		// result at six.
		MRCharacter[] enemies = FindEnemies(Property.range, TargetSort.Distance, true, CardMonCount, currentTarget);

		foreach(MRCharacter enemy in enemies)
		{
			AddBuff(enemy, "ElementalShield_Buff", Property.parameters);

		}
	}
	#endregion
}
