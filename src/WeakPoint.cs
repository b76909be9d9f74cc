/*
 * Close-range strike that can be cast only with a target within Property.range. The coroutine
 * reads the damage ratio and hit radius, plays the casting effect and sound, and waits startTime.
 * It stops if the caster died or there is no target. Otherwise it shakes the camera and, if the
 * target is out of attack range, dashes toward it for 0.1 seconds. It then deals a critical hit to
 * every enemy within the radius.
 */
using System.Collections.Generic;
using UnityEngine;
using SharedEngine.Command;
using SharedEngine.Game;

public class WeakPoint : ActorScript, ISkillScript
{
    public enum Index
    {
        DamageRatio,
        HitRange,
    };

    /// <summary>
    /// Used both as the dash duration and as the wait after it, so the hit lands once the dash time
    /// has passed.
    /// </summary>
    const float MoveTime = 0.1f;

    public Skill.Condition GetCondition()
    {
        if (false == IsTargetInRange(Property.range))
            return Skill.Condition.NoTarget;

        return Skill.Condition.Available;
    }

    public Skill.Condition GetAICondition()
    {
        return GetCondition();
    }

    public SkillProperty Property
    {
        get; set;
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
        get { return 0f; }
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
        int damageRatio = Property.parameters[(int)Index.DamageRatio];
        // The integer parameter is cast to float, so the hit radius is always a whole number.
        float hitRange = (float)Property.parameters[(int)Index.HitRange];

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        yield return Suspend.Do(Property.startTime);

        if (IsDead() || null == Actor.TargetCharacter)
            yield break;

        MRUtil.ShakeCamera("strong");

        // There are two range checks: Property.range decides whether the skill can be cast, and
        // attack range decides whether a dash is needed.
        if (false == IsTargetInAttackRange())
        {
            CreateMoveEventToTarget(MoveTime, 0.3f);
            yield return Suspend.Do(MoveTime);
        }

        // Checked again because the caster can die during the dash wait.
        if (IsDead())
            yield break;

        MRCharacter[] enemies = FindEnemies(hitRange, TargetSort.Distance);
        foreach (MRCharacter enemy in enemies)
        {
            // Every enemy within hitRange of the caster is hit, not only the target.
            HitTargetCritical(enemy, damageRatio, HitReason.Skill);
            PlayEffectOnce(enemy.gameObject, Property.applyFX);
        }
    }
}
