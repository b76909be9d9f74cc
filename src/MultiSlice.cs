/*
 * A slicing skill that only starts a trigger. It plays the casting effect and sound and faces the
 * target. After Property.startTime it creates Property.trigger with the full parameter array, as
 * long as the actor is still alive. Damage and timing are handled in the trigger script, not here.
 */
using Shared;
using SharedEngine.Command;
using SharedEngine.Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiSlice : ActorScript, ISkillScript
{
    public MultiSlice()
    {
    }

    /// <summary>
    /// The order matches MultiSlice_Trigger: slot 0 is its lifetime, slot 1 its repeat interval,
    /// and slot 2 the damage ratio used on each repeat.
    /// </summary>
    public enum Index
    {
        TriggerLifeTime = 0,
        TriggerRepeatTime = 1,
        DamageRatio = 2,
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
        PlaySound(Property.castingSFX);

        LookAtTarget();

        yield return Suspend.Do(Property.startTime);
        if (IsDead())
            yield break;

        // The whole parameter array is forwarded so the trigger can read its timing and damage
        // slots.
        CreateTrigger(Property.trigger, Property.parameters);
    }
    #endregion
}
