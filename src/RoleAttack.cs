/*
 * A charging attack whose damage comes from a trigger. GetCondition searches a 100-unit radius for
 * the first Character enemy and also stores it as the actor's TargetCharacter. The coroutine
 * relies on that stored value: it faces the target, plays both casting effects and the casting
 * sound, waits Property.startTime, and creates Property.trigger with the full parameter array if
 * the actor survived.
 */
using Shared;
using SharedEngine.Command;
using SharedEngine.Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoleAttack : ActorScript, ISkillScript
{
    private const float MoveTime = 0.3f;

    public RoleAttack()
    {
    }

    public enum Index
    {
        StunTime = 0,
        DamageRatio = 1,
    };

    #region ISkillScript implementation
    public Skill.Condition GetCondition()
    {
        // The 100-unit radius ignores Property.range. Because this method writes
        // Actor.TargetCharacter, each check, including GetAICondition, can change the actor's
        // target.
        MRCharacter[] targets = FindEnemies(100f, TargetSort.Distance, true);
        foreach (MRCharacter target in targets)
        {
            if (target is Character)
            {
                Actor.TargetCharacter = target;
                return Skill.Condition.Available;
            }
        }

        return Skill.Condition.NoTarget;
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
        // Here the target is passed explicitly and comes from the value GetCondition stored.
        LookAtTarget(Actor.TargetCharacter);

        PlayEffectOnce(Property.castingFX);
        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.castingSFX);

        yield return Suspend.Do(Property.startTime);

        if (IsDead())
            yield break;

        CreateTrigger(Property.trigger, Property.parameters);
    }
    #endregion
}
