/*
 * A targeted skill that, after the start delay and only if the caster is still alive, launches a
 * target trigger from the caster toward the enemy targeted when the cast began. The trigger
 * scripts carry the explosion and the damage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;

public class SheepBomb : ActorScript, ISkillScript
{
    public enum Index
    {
        DamageRatio,
    };

    public Skill.Condition GetCondition()
    {
        // The player and the AI can both cast only when a target is within Property.range.
        return IsTargetInRange(Property.range) ?
            Skill.Condition.Available : Skill.Condition.NoTarget;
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
        // The target is captured before the wait, so the trigger flies to this target even if the
        // actor's target changes during the delay.
        MRCharacter currentTarget = Actor.TargetCharacter;

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        LookAtTarget();

        yield return Suspend.Do(Property.startTime);

        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);

        if (IsDead() == true)
        {
            yield break;
        }

        // The parameters travel with the trigger, and slot 0 is the damage ratio.
        CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);
    }

}
