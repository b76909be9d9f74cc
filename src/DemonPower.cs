/*
 * Skill that, after the wind-up, finds up to Parameters[0] enemies within Property.range and adds
 * DemonPower_Buff to each one that is not a Character. It passes the same parameters on, so the
 * buff reads its lifetime from index 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

public class DemonPower : ActorScript, ISkillScript
{
	public enum Index
	{
		TargetCount,
		BuffLifeTime,
	};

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

	public MRCharacter Caster { set { SetOwner(value);} }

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
		PlayEffectOnce(Property.castingFX);
		PlayEffectOnce(Property.castingFX2);
		PlaySound(Property.castingSFX);

		yield return Suspend.Do(Property.startTime);

		// This check after the wait stops a caster killed mid-cast from buffing anyone.
		if (true == IsDead())
		{
			yield break;
		}

		// TargetCount caps how many enemies the search returns; Characters among them are then
		// dropped, so fewer buffs than the count can be applied.
		int targetCount = Property.parameters[(int)Index.TargetCount];

		MRCharacter[] enemies = FindEnemies(Property.range, TargetSort.Distance, true, targetCount);

		foreach(MRCharacter enemy in enemies)
		{
			if (enemy is Character)
			{
				continue;
			}
			AddBuff(enemy, "DemonPower_Buff",Property.parameters);
		}
	}
	#endregion
}
