/*
 * A critical shot without the extra fixed wait. castingFX and castingFX2 play together at once,
 * and only Property.startTime passes before applyFX. A trigger then goes from the actor to the
 * target captured at the start, unless the caster died. CriticalShot2_TargetTrigger deals the
 * critical hit on arrival.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoroutinePhase = SharedEngine.Command.CoroutinePhase;
using Suspend = SharedEngine.Command.Suspend;
using SharedEngine;

public class CriticalShot2 : ActorScript, ISkillScript
{
    /// <summary>
    /// Index 0 of Property.parameters, which is read by CriticalShot2_TargetTrigger.
    /// </summary>
    public enum Index
    {
        DamageRatio
    };
    //-----------------------------------

    public Skill.Condition GetCondition() { return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget; }
    public Skill.Condition GetAICondition() { return GetCondition(); }
    public SkillProperty Property { get; set; }
    public MRCharacter Caster { set { SetOwner(value); } }
    //-----------------------------------
    public int AnimationCount { get { return 1; } }
    public string AnimationName { get { return "skill"; } }
    public float Duration { get { return 0f; } }
    //-----------------------------------
    public void Begin() { }
    public void Update() { }
    public void End()
    {
        StopEffect();
    }
    // 코루틴
    public IEnumerator<CoroutinePhase> Coroutine()
    {
        LookAtTarget();
        // The target is taken before the suspension, so a target change during startTime does not
        // redirect the shot.
        MRCharacter currentTarget = Actor.TargetCharacter;

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        PlayEffectOnce(Property.castingFX2);


        // 시전시간
        yield return Suspend.Do(Property.startTime);

        // 실행

        PlayEffectOnce(Property.applyFX);
        PlaySound(Property.voiceSFX);
        // The caster may die during startTime, so no trigger is created then.
        if (IsDead())
            yield break;

        CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);
    }
}
