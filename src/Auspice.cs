/*
 * Plays the casting effect and sound, waits Property.startTime, then plays the second effect and
 * voice. It then rolls one of four outcomes and gives the matching Auspice buff to every friend
 * within 20 units. The host checks GetCondition before use, runs Coroutine, and calls End, which
 * stops the effect. Each buff receives Property.parameters and reads its lifetime from the slot
 * named by Index.
 */
using System;
using System.Collections.Generic;
using SharedEngine.Command;
using UnityEngine;

public class Auspice : ActorScript, ISkillScript
{
    #region ISkillScript
    public enum Index
    {
        /// <summary>
        /// Slot 0 of the parameters array, where each Auspice buff reads its lifetime.
        /// </summary>
        LifeTime,
    }

    /// <summary>
    /// Use is allowed while FindFriends returns at least one actor within Property.range; it is
    /// refused when none are found.
    /// </summary>
    public Skill.Condition GetCondition()
    {
        var targets = FindFriends(Property.range);
        if (targets.Length == 0)
            return Skill.Condition.NoSituation;
        else
            return Skill.Condition.Available;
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

    public MRCharacter Caster { set { SetOwner(value); } }

    public int AnimationCount { get { return 1; } }

    public string AnimationName { get { return "skill"; } }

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

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        yield return Suspend.Do(Property.startTime);
        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);
        // This check comes after the wait, so a caster that dies during startTime rolls no outcome
        // and grants no buff.
        if (IsDead())
            yield break;

        // The integer Range excludes its max, so the roll is 1 to 10: 1 and 2 are 10% each, 3 to 4
        // is 20%, and 5 to 10 is 60%.
        int choiceAuspice = UnityEngine.Random.Range(1, 11);
        if (choiceAuspice == 1)
        {
            PlayEffectOnce("fx_cm_lionspring_skill_reselt_01");
        }
        else if (choiceAuspice == 2)
        {
            PlayEffectOnce("fx_cm_lionspring_skill_reselt_04");
        }
        else if (choiceAuspice > 2 && choiceAuspice < 5)
        {
            PlayEffectOnce("fx_cm_lionspring_skill_reselt_03");
        }
        else
        {
            PlayEffectOnce("fx_cm_lionspring_skill_reselt_02");
        }


        // This uses a fixed radius of 20, not the Property.range that GetCondition checked, so the
        // targets can differ from those that allowed the cast.
        var targets = FindFriends(20f);

        foreach (var target in targets)
        {
            // These branches mirror the effect choice above, so each buff matches the outcome that
            // was shown.
            if (choiceAuspice == 1)
            {
                AddBuff(target, "Auspice1_Buff", Property.parameters);
            }
            else if (choiceAuspice == 2)
            {
                AddBuff(target, "Auspice2_Buff", Property.parameters);
            }
            else if (choiceAuspice > 2 && choiceAuspice < 5)
            {
                AddBuff(target, "Auspice3_Buff", Property.parameters);
            }
            else
            {
                AddBuff(target, "Auspice4_Buff", Property.parameters);
            }
        }
    }
    #endregion
}
