/*
 * Casts a party-wide buff. It plays the casting effect and sound, waits Property.startTime, and
 * plays a second effect. Then, if the caster is still alive, it gives the VitoryMusic_Buff to
 * every friend found within 20 units.
 */
using System.Collections.Generic;
using UnityEngine;
using SharedEngine.Command;
using SharedEngine.Game;

/// <summary>
/// Skill that grants every friend within 20 units a buff that cancels incoming damage.
/// </summary>
public class VitoryMusic : ActorScript, ISkillScript
{
    public enum Index
    {
        /// <summary>
        /// Property.parameters is handed whole to the buff, so this names slot 0 of that array.
        /// </summary>
        BuffLifeTime,
    };

    public Skill.Condition GetCondition()
    {
        return Skill.Condition.Available;
    }

    public Skill.Condition GetAICondition()
    {
        // The AI waits for a target within Property.range, even though the buff never uses the
        // target; player use is always available.
        if (false == IsTargetInRange(Property.range))
            return Skill.Condition.NoTarget;

        return Skill.Condition.Available;
    }

    public SkillProperty Property
    {
        get; set;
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
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        yield return Suspend.Do(Property.startTime);

        // This plays before the death check, so it shows even if the caster died during the wait.
        PlayEffectOnce(Property.castingFX2);

        if (IsDead())
            yield break;

        // The radius is fixed here rather than taken from Property.range.
        MRCharacter[] friends = FindFriends(20.0f, TargetSort.Invalid, false);
        foreach (MRCharacter friend in friends)
        {
            AddBuff(friend, "VitoryMusic_Buff", Property.parameters);
        }
    }
}
