/*
 * A provoke skill with no animation. After the startup wait it makes the current target and more
 * enemies in range target the actor. GetCondition only checks that a target is in range. The
 * coroutine makes the actor's current target aim at the actor first. It then asks FindEnemies for
 * up to one fewer than the TargetCount slot and points each result at the actor as well.
 */
using Shared;
using SharedEngine.Command;
using SharedEngine.Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MagmaProvoke : ActorScript, ISkillScript
{
    public MagmaProvoke()
    {
    }

    public enum Index
    {
        TargetCount = 0,
    };

    #region ISkillScript implementation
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
    /// <summary>
    /// Unlike the sibling skills, this returns an empty name instead of Property.animation.
    /// </summary>
    public string AnimationName { get { return string.Empty; } }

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

    #region IScript implementation
    public IEnumerator<CoroutinePhase> Coroutine()
    {
        MRCharacter currentTarget = Actor.TargetCharacter;

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        LookAtTarget();

        yield return Suspend.Do(Property.startTime);

        if (IsDead())
            yield break;

        // The current target already counts as one. With TargetCount 3, FindEnemies is given 2
        // together with currentTarget.
        int targetCount = Property.parameters[(int)Index.TargetCount];
        currentTarget.TargetCharacter = Actor;
        MRCharacter[] enemies = FindEnemies(Property.range, TargetSort.Invalid, true, targetCount-1, currentTarget);

        // With no further enemies, only the current target has been provoked.
        if (enemies.Length == 0)
            yield break;

        foreach (MRCharacter enemy in enemies)
        {
            enemy.TargetCharacter = Actor;
        }
    }
    #endregion
}
