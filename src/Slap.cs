/*
 * A slap that delegates its damage to a trigger. It plays the casting effect and faces the target.
 * After Property.startTime it plays the casting sound and the second casting effect. It then
 * checks whether the actor is still alive, and if so plays applyFX and creates Property.trigger
 * with the full parameter array.
 */
using Shared;
using SharedEngine.Command;
using SharedEngine.Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Slap : ActorScript, ISkillScript
{
    public Slap()
    {
    }

    /// <summary>
    /// Neither slot is read here; both go to the trigger through the parameter array.
    /// </summary>
    public enum Index
    {
        DamageRatio = 0,
        Distance = 1,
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
        PlayEffectOnce(Property.castingFX);

        LookAtTarget();

        yield return Suspend.Do(Property.startTime);
        // The casting sound is delayed until after the wait, and it plays before the death check.
        // A caster that died still makes this sound.
        PlaySound(Property.castingSFX);
        PlayEffectOnce(Property.castingFX2);

        if (IsDead())
            yield break;
        PlayEffectOnce(Property.applyFX);
        CreateTrigger(Property.trigger, Property.parameters);
    }
    #endregion
}
