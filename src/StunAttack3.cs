/*
 * A wind-up skill that plays the casting effect, waits the start time, then plays the voice and a
 * second effect. If the caster is still alive, it plays the impact sound and apply effect and
 * creates the configured trigger with the skill's parameters. Unlike StunAttack, the trigger and
 * apply effect are not given a target position or object.
 */
using SharedEngine;
using SharedEngine.Command;
using UnityEngine;
using System.Collections.Generic;

using Proto = Shared;

public class StunAttack3 : ActorScript, ISkillScript
{
    /// <summary>
    /// Slot 0 is the buff lifetime and slot 1 the damage ratio, passed on unchanged in
    /// Property.parameters.
    /// </summary>
    public enum Index { BuffLifeTime, DamageRatio }

    public Skill.Condition GetCondition()
    {
        if (IsTargetInRange(Property.range) == false)
            return Skill.Condition.NoTarget;

        return Skill.Condition.Available;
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

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        PlayEffectOnce(Property.castingFX);

        yield return Suspend.Do(Property.startTime);

        PlaySound(Property.voiceSFX);
        PlayEffectOnce(Property.castingFX2);

        // A death during the wait still allows the voice and second effect but skips the trigger.
        if (IsDead())
            yield break;

        PlaySound(Property.castingSFX);
        PlayEffectOnce(Property.applyFX);
        CreateTrigger(Property.trigger, Property.parameters);
    }
}
