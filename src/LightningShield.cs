/*
 * A skill that starts a trigger once a target exists. It plays the casting effect and sound, waits
 * Property.startTime, and stops if the actor died meanwhile. Otherwise it plays applyFX on the
 * actor's own GameObject and creates Property.trigger with the full parameter array, so any
 * further work happens in the trigger script.
 */
using Shared;
using SharedEngine.Command;
using SharedEngine.Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LightningShield : ActorScript, ISkillScript
{
    public LightningShield()
    {
    }

    /// <summary>
    /// This slot layout, damage ratio at 0 and lifetime at 1, matches what LightningShield_Trigger
    /// reads from its Parameters.
    /// </summary>
    public enum Index
    {
        DamageRatio = 0,
        LifeTime = 1,
    };

    #region ISkillScript implementation
    public Skill.Condition GetCondition()
    {
        // IsExistTarget is used instead of IsTargetInRange, so Property.range does not gate this
        // skill.
        return IsExistTarget() ? Skill.Condition.Available : Skill.Condition.NoTarget;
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

        yield return Suspend.Do(Property.startTime);
        if (IsDead())
            yield break;

        PlayEffectOnce(Actor.gameObject, Property.applyFX);
        // The whole parameter array is forwarded unchanged. The trigger, not this script,
        // interprets the slots.
        CreateTrigger(Property.trigger, Property.parameters);
    }
    #endregion
}
