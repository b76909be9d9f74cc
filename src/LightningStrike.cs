/*
 * Strikes one randomly chosen enemy in range with a single hit. GetCondition only checks that a
 * target is in range. The coroutine searches again at cast start, picks one enemy at random, and
 * plays the casting effects while facing the target. After waiting Property.startTime it hits that
 * enemy with slot 0 as the ratio, provided the actor is still alive.
 */
using Shared;
using SharedEngine.Command;
using SharedEngine.Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LightningStrike : ActorScript, ISkillScript
{
    public LightningStrike()
    {
    }

    public enum Index
    {
        DamageRatio = 0,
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

    #region IScript implementation
    public IEnumerator<CoroutinePhase> Coroutine()
    {
        // If the new search is empty, the coroutine ends before any effect or sound plays, even
        // though GetCondition reported a target.
        MRCharacter[] enemies = FindEnemies(Property.range, TargetSort.Invalid, true);

        if (enemies.Length == 0)
            yield break;

        MRCharacter currentTarget = null;
        // The integer overload of Random.Range excludes its upper bound. With 3 enemies the index
        // is 0, 1 or 2, so it always falls inside the array.
        int monsterIndex = UnityEngine.Random.Range(0, enemies.Length);
        currentTarget = enemies[monsterIndex];

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        PlayEffectOnce(Property.castingFX2);

        // LookAtTarget is called without an argument, so the facing is not tied to the randomly
        // chosen enemy.
        LookAtTarget();

        yield return Suspend.Do(Property.startTime);
        if (IsDead())
            yield break;

        int damageRatio = Property.parameters[(int)Index.DamageRatio];

        // The enemy is chosen before the wait and used as is; nothing here checks it again after
        // startTime.
        PlayEffectOnce(currentTarget.gameObject, Property.applyFX);
        HitTarget(currentTarget, damageRatio, HitReason.Skill, true);

        yield break;
    }
    #endregion
}
