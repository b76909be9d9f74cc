/*
 * Skill that throws an arrow-rain area onto the caster's current target. It is usable only while
 * that target is within Property.range. The coroutine faces the target, plays casting effects and
 * sounds, and waits Property.startTime. It stops there if IsDead() is true. Otherwise it waits
 * another half second and then creates Property.trigger at the target's position, handing the
 * skill's parameter array to the trigger.
 */
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;

public class ArrowRain : ActorScript, ISkillScript
{
    /// <summary>
    /// Slot positions in Property.parameters. ArrowRain_Trigger and ArrowRainM_Trigger read the
    /// same array through this enum, so reordering it changes what both triggers read.
    /// </summary>
    public enum Index
    {
        DamageRatio,
        LifeTime,
        RefeatTime,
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

    public float Duration { get { return 0f; } }

    public void Begin() { }

    public void Update() { }

    public void End() { StopEffect(); }

    public IEnumerator<SharedEngine.Command.CoroutinePhase> Coroutine()
    {
        // The target is taken before any wait, so the trigger lands on the enemy chosen at cast
        // time even if Actor.TargetCharacter changes during the waits.
        var currentTarget = Actor.TargetCharacter;
        LookAtTarget();
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        yield return SharedEngine.Command.Suspend.Do(Property.startTime);
        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);

        if (IsDead())
            yield break;

        PlayEffectOnce(Actor.gameObject, Property.applyFX);
        yield return SharedEngine.Command.Suspend.Do(0.5f);
        // Property.parameters is passed whole, and the trigger script reads damage, lifetime and
        // repeat interval from it.
        CreateTrigger(Property.trigger, currentTarget.transform.position, Property.parameters);
    }
}
