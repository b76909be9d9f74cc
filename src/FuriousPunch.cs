/*
 * Dashes the caster to its target and lands a series of punches, each a target trigger that deals
 * a critical hit on arrival. After startTime a target in range is required. The caster moves there
 * in 0.1 seconds, punches once, then punches AttackCount more times at 0.1-second gaps. It
 * retargets and dashes again whenever the current target has died. m_duration drops from 1 to 0
 * when the combo finishes or runs out of targets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;


// 분노의 주먹
public class FuriousPunch : ActorScript, ISkillScript
{
	public enum Index
	{
		AttackCount = 0,
		DamageRatio = 1,
	}

    private const float MoveTime = 0.1f;
    private const float DelayTime = 0.1f;

    public FuriousPunch()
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
    private float m_duration = 1f;
    public float Duration { get { return m_duration; } }

	public void Begin()
	{
	}

	public void Update()
	{
	}

	public void End()
	{
		StopEffect();
        // Resetting here lets a later cast start from 1 again after the coroutine set it to 0.
        m_duration = 1f;
    }

	public IEnumerator<CoroutinePhase> Coroutine()
	{
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);
        LookAtTarget();

        yield return Suspend.Do(Property.startTime);

		// A caster that dies during startTime leaves m_duration at 1 until End.
		if (IsDead())
		{
			yield break;
		}

		if (!EnsureActorTarget(Property.range))
		{
            m_duration = 0f;
            yield break;
		}
		var attackCount = Property.parameters[(int)Index.AttackCount];
		var currentTarget = Actor.TargetCharacter;

		CreateMoveEventToTarget(currentTarget, MoveTime);
		yield return Suspend.Do(MoveTime);


		PlayEffectOnce("fx_pc_assassin_furiouspunch_02");
		CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);


		// One punch has already landed before the loop, so AttackCount 4 gives five triggers in
		// total if targets hold out.
		for (var i = 0; i < attackCount; i++)
		{
			// Only a dead target starts a new search; a live target is punched again without a
			// fresh range check.
			if (currentTarget.IsDead)
			{
				if (!EnsureActorTarget(Property.range))
				{
                    m_duration = 0f;
                    yield break;
				}
				currentTarget = Actor.TargetCharacter;
				CreateMoveEventToTarget(currentTarget, MoveTime);
				yield return Suspend.Do(MoveTime);
			}

    		PlayEffectOnce("fx_pc_assassin_furiouspunch_02");
			CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);
			yield return Suspend.Do(DelayTime);
		}
        m_duration = 0f;
    }
}


// 분노의 주먹 타겟 트리거
public class FuriousPunch_TargetTrigger : TargetTriggerScript, ITargetTriggerScript
{
    public FuriousPunch_TargetTrigger()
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
		// 타겟이 죽었을 수도 있다!
        if (null == Target)
		{
			return;
		}

        MRUtil.ShakeCamera("strong");
		var damageRatio = Parameters[(int)FuriousPunch.Index.DamageRatio];
        // Each punch is a critical hit at the same DamageRatio, where the other skills here use
        // the plain HitTarget.
        HitTargetCritical(Target, damageRatio);
        PlayEffectOnce(Target.gameObject, "fx_pc_assassin_furiouspunch_hit_01");
        PlaySound("sfx_common_hit_claw_01");
    }
}
