/*
 * Casts a chain of fire projectiles. The first target trigger goes at the caster's current target,
 * and further triggers go at random enemies in range, spaced 0.15 seconds apart. The skill and its
 * target trigger share Property.parameters, so the caster reads TriggerCount and each trigger
 * reads DamageRatio when it reaches its target. The chain stops early when the caster dies or no
 * enemy is left in range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;


// 파이어씨드
public class FireSeed : ActorScript, ISkillScript
{
	private const float RepeatTime = 0.15f;

	public enum Index
	{
		TriggerCount = 0,
		DamageRatio = 1,
	}

    public FireSeed()
    {
    }

	public Skill.Condition GetCondition()
	{
        return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
	}

	public Skill.Condition GetAICondition()
	{
		return GetCondition();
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
 		// Captured before the startTime wait, so the first shot goes to the target held at cast
 		// time even if the actor retargets meanwhile.
 		var currentTarget = Actor.TargetCharacter;

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        LookAtTarget();

        yield return Suspend.Do(Property.startTime);

        CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);
        yield return Suspend.Do(RepeatTime);

		var count = Property.parameters[(int)Index.TriggerCount];
		// The first trigger already counts as one, so only count - 1 more are fired. With
		// TriggerCount 3 this loop fires two random shots, and with 1 or less it fires none.
		for (var i = 0; i < (count - 1); i++)
		{
			if (IsDead())
			{
				yield break;
			}

			var target = FindRandomEnemy(Property.range);
			if (null == target)
			{
				yield break;
			}

			CreateTargetTrigger(Property.targetTrigger, Actor, target, Property.parameters);
            yield return Suspend.Do(RepeatTime);
		}
	}
}


// 파이어씨드 타겟 트리거
public class FireSeed_TargetTrigger : TargetTriggerScript, ITargetTriggerScript
{
    public FireSeed_TargetTrigger()
    {
    }

	public int[] Parameters { get; set; }
	public TargetTrigger TargetTrigger { get; set; }
    public GameObject OwnerObject { set { SetOwner(value); } }
	public GameObject TargetObject { set { SetTarget(value); } }

	public void OnBegin()
	{
	}

	public void OnEnd()
	{
	}

	public void OnUpdate()
	{
	}

    public void OnDoneMove()
    {
		// The same parameter array the skill passed to CreateTargetTrigger, read at the
		// DamageRatio slot.
		var damageRatio = Parameters[(int)FireSeed.Index.DamageRatio];
		HitTarget(Target, damageRatio);
		PlayEffectOnce(Target.gameObject, "fx_pc_warlock_normal_hit_01");
		PlaySound("sfx_common_hit_fire_01");
		// Pushes the hit target with a move event offset by -1 on z.
		var offset = Vector3.zero;
		offset.z = -1.0f;
		MRUtil.ShakeCamera("strong");
		CreateMoveEvent(Target.gameObject, offset, 1.0f, 0.1f, 0.0f);
    }
}
