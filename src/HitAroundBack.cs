/*
 * Hits the current target and up to TargetCount minus one other enemies in range, pushing each one
 * back. Parameters are laid out as knockback distance at 0, damage ratio at 1 and target count at
 * 2. Each struck character is damaged and turned to face the caster. It then gets a 0.3 move event
 * along the fixed (0,0,-1) vector for the knockback distance.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using System.Collections.Generic;
using UnityEngine;

public class HitAroundBack : ActorScript, ISkillScript
{
	public enum Index
	{
		KnockBackDistance,
		DamageRatio,
		TargetCount
	}

	private const float BackwardTime = 0.3f;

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
			return "skill";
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
		int damageRatio = Property.parameters[1];
		float distance = (float)Property.parameters[0];
		int targetCount = Property.parameters[2];
		Vector3 back = Vector3.zero;
		back.z = -1f;
		base.HitTarget(currentTarget, damageRatio, HitReason.Skill);
		// The facing is set before the move event is created, and every extra enemy below follows
		// the same order.
		currentTarget.transform.forward = Actor.transform.position - currentTarget.transform.position;
		base.CreateMoveEvent(currentTarget.gameObject, back, distance, 0.3f);
		base.PlaySound(Property.applySFX);
		base.PlayEffectOnce(currentTarget.gameObject, Property.applyFX);
		// With a target count of 3, up to 2 further enemies are requested. The current target is
		// passed as an exclusion, so it is not hit twice.
		MRCharacter[] enemies = base.FindEnemies(Property.range, TargetSort.Invalid, true, targetCount - 1, new MRCharacter[]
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
			enemy.transform.forward = Actor.transform.position - enemy.transform.position;
			base.CreateMoveEvent(enemy.gameObject, back, distance, 0.3f);
			base.PlaySound(Property.applySFX);
		}
	}
}
