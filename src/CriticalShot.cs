/*
 * A delayed single-target critical shot. It faces the target, plays casting effects, waits a fixed
 * 0.8 s, plays applyFX and then waits Property.startTime. Unless the caster died, it creates a
 * target trigger from the actor to the target captured at the start. CriticalShot_TargetTrigger
 * deals the critical hit when the trigger arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoroutinePhase = SharedEngine.Command.CoroutinePhase;
using Suspend = SharedEngine.Command.Suspend;
using SharedEngine;

public class CriticalShot : ActorScript, ISkillScript
{
    /// <summary>
    /// Index 0 of Property.parameters, which is read by CriticalShot_TargetTrigger.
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
        // The target is captured before the waits, so the trigger goes to the original target even
        // if Actor.TargetCharacter changes meanwhile.
        MRCharacter currentTarget = Actor.TargetCharacter;

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        // This wait is added to startTime. For example, a startTime of 0.5 gives 1.3 s before the
        // trigger is created.
        yield return Suspend.Do(0.8f);

        PlayEffectOnce(Property.applyFX);
        
        // 시전시간
        yield return Suspend.Do(Property.startTime);
        // 실행
        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);
        if (IsDead()) 
            yield break;

        // The parameters array is forwarded so the trigger script can read DamageRatio.
        CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);
    }
}
