/*
 * Variant of ArrowRain that aims at a random enemy within Property.range instead of the caster's
 * current target. The availability check, effect and sound order, death check and half-second
 * delay before CreateTrigger are the same. The trigger is placed at the chosen enemy's position
 * and receives the skill's parameter array.
 */
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;

public class ArrowRainM : ActorScript, ISkillScript
{
    /// <summary>
    /// ArrowRainM_Trigger reads its parameters through ArrowRain.Index, not this enum, so both
    /// enums must keep the same order for the values to line up.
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
        // The enemy is picked once at cast start, and that one enemy's position is where the
        // trigger is created after the waits.
        var currentTarget = FindRandomEnemy(Property.range);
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
        CreateTrigger(Property.trigger, currentTarget.transform.position, Property.parameters);
    }
}
