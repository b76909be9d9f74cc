/*
 * A single-target skill. It captures the actor's current target, waits out the start delay and
 * plays the apply effects on that target. If the caster is still alive, it then hits the target
 * with the damage-ratio slot and adds a Stun_Buff that carries the same parameters.
 */
using System;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;

public class Stun : ActorScript, ISkillScript
{
    /// <summary>
    /// Slot 0 is the life time and slot 1 is the damage ratio.
    /// </summary>
    public enum Index
    {
        LifeTime,
        DamageRatio,
    }

    public Skill.Condition GetCondition()
    {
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
        // The animation name is fixed to "skill" instead of being taken from Property.animation.
        get { return "skill"; }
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
        // The target is read before the wait, so the hit and the buff go to the target chosen at
        // cast start.
        MRCharacter currentTarget = Actor.TargetCharacter;

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        yield return Suspend.Do(Property.startTime);

        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);
        // The apply effect and sound play before the dead check, so they show even if the caster
        // died during the wait.
        PlayEffectOnce(currentTarget.gameObject, Property.applyFX);
        PlaySound(Property.applySFX);

        if (IsDead() == true)
        {
            yield break;
        }

        int damageRatio = Property.parameters[(int)Index.DamageRatio];

        HitTarget(currentTarget, damageRatio, HitReason.Skill, true);

        PlaySound(Actor.HitSound);

        // The buff receives the full parameter array, including the life-time slot.
        AddBuff(currentTarget, "Stun_Buff", Property.parameters);
    }

}
