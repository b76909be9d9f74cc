/*
 * Knocks down the current target and up to TargetCount minus one further enemies. Parameters here
 * are damage ratio at 0, target count at 1 and knockback distance at 2, a different order from
 * HitAroundBack. Each struck character is damaged, switched to the "Down" action for 0.5, and
 * moved for 0.3 along (0,0,-1) by the knockback distance. Only the first target gets the apply
 * effect.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using System.Collections.Generic;
using UnityEngine;

public class HitAroundDown : ActorScript, ISkillScript
{
	public enum Index
	{
		DamageRatio,
		TargetCount,
		KnockBackDistance
	}

	public Skill.Condition GetCondition()
	{
		return base.IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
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
		set
		{
			SetOwner(value);
		}
	}

	public int AnimationCount
	{
		get
		{
			return 1;
		}
	}

	public string AnimationName
	{
		get
		{
			return Property.animation;
		}
	}

	public float Duration
	{
		get
		{
			return 0f;
		}
	}

	public void Begin()
	{
	}

	public void Update()
	{
	}

	public void End()
	{
		base.StopEffect();
	}

	private const float BackwardTime = 0.3f;

	public IEnumerator<CoroutinePhase> Coroutine()
	{
		MRCharacter currentTarget = base.Actor.TargetCharacter;
		base.PlayEffectOnce(Property.castingFX);
		base.PlaySound(Property.castingSFX);
		base.LookAtTarget();
		yield return Suspend.Do(Property.startTime);
		base.PlayEffectOnce(Property.castingFX2);
		base.PlaySound(Property.voiceSFX);
		if (base.IsDead())
		{
			yield break;
		}
		int damageRatio = Property.parameters[0];
		int targetCount = Property.parameters[1];
		float distance = (float)Property.parameters[2];
		Vector3 back = Vector3.zero;
		back.z = -1f;
		base.HitTarget(currentTarget, damageRatio, HitReason.Skill);
		// The "Down" action is set before its down time and before the move event, and the loop
		// below repeats that order.
		base.SetTargetAction(currentTarget, "Down");
		base.SetTargetDownTime(currentTarget, 0.5f);
		base.CreateMoveEvent(currentTarget.gameObject, back, distance, 0.3f);
		base.PlayEffect(currentTarget.gameObject, Property.applyFX);
		// The extra enemies are requested with TargetSort.Distance, and the current target is
		// excluded so it is not hit again. A target count of 1 asks for zero extra enemies.
		MRCharacter[] enemies = base.FindEnemies(Property.range, TargetSort.Distance, true, targetCount - 1, new MRCharacter[]
		{
			currentTarget
		});
		if (enemies.Length == 0)
		{
			yield break;
		}
		MRCharacter[] array = enemies;
		for (int i = 0; i < array.Length; i++)
		{
			MRCharacter enemy = array[i];
			base.HitTarget(enemy, damageRatio, HitReason.Skill);
			base.SetTargetAction(enemy, "Down");
			base.SetTargetDownTime(enemy, 0.5f);
			base.CreateMoveEvent(enemy.gameObject, back, distance, 0.3f);
		}
	}
}
