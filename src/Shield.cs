/*
 * A group buff skill. After the start delay, if the caster is alive, it plays the apply effect and
 * gives a Shield_Buff to friends in range, sorted by distance. The buff receives the skill's
 * parameters, so it knows its life time and its shield factor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class Shield : ActorScript, ISkillScript
{
    /// <summary>
    /// Slot 0 is the buff life time, and slot 1 is the factor multiplied by the caster's attack to
    /// size the shield.
    /// </summary>
    public enum Index
    {
        LifeTime,
        Shield,
    }

    public Skill.Condition GetCondition()
    {
        return Skill.Condition.Available;
    }

    public Skill.Condition GetAICondition()
    {
        // The player can cast at any time, while the AI waits until a target is within range.
        return IsTargetInRange(Property.range) ?
            Skill.Condition.Available : Skill.Condition.NoTarget;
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
        const int targetCount = 8;

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        yield return Suspend.Do(Property.startTime);

        if (IsDead() == true)
        {
            yield break;
        }

        PlayEffect(Property.applyFX);

        // The count argument is targetCount - 1, so 8 - 1 = 7 is passed along with the true flag.
        MRCharacter[] friends = FindFriends(
            Property.range, TargetSort.Distance, true, targetCount - 1);

        foreach (var friend in friends)
        {
            AddBuff(friend, "Shield_Buff", Property.parameters);
        }
    }

}
