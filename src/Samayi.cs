/*
 * A support skill that, after its start delay, heals every friend found in range and gives each
 * one a timed attack buff. Samayi_Buff reads the same parameter array as the skill, so the Index
 * enum fixes the slot layout for both. Each AddBuff call in the Coroutine hands
 * Property.parameters to a Samayi_Buff. That buff's Begin adds the attack ratio and its End takes
 * the same amount back.
 */
using System;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;

public class Samayi : ActorScript, ISkillScript
{
    /// <summary>
    /// Slots in Property.parameters are 0 for the heal ratio, 1 for the attack ratio and 2 for the
    /// buff life time that Samayi_Buff.GetLifeTime returns.
    /// </summary>
    public enum Index
    {
        HealRatio,
        AtkRatio,
        LifeTime,
    };

    public Skill.Condition GetCondition()
    {
        return Skill.Condition.Available;
    }

    public Skill.Condition GetAICondition()
    {
        MRCharacter[] targets = FindFriends(Property.range, TargetSort.Invalid, false);

        // The AI casts only while some friend in range has HP below MaxHP; if every friend is at
        // full health, the result is NoTarget.
        foreach (var target in targets)
        {
            if (target.Status.HP < target.Status.MaxHP * 1f)
            {
                return Skill.Condition.Available;
            }
        }

        return Skill.Condition.NoTarget;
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
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        PlayEffectOnce(Property.castingFX2);

        yield return Suspend.Do(Property.startTime);

        PlaySound(Property.voiceSFX);

        // The voice plays even if the caster is dead, but a caster killed during the start delay
        // applies no heal and no buffs.
        if (IsDead() == true)
        {
            yield break;
        }

        // The heal comes from slot 0 (HealRatio) and is applied with HealType.MaxHP.
        int atkRatio = Property.parameters[(int)Index.HealRatio];

        MRCharacter[] friends = FindFriends(Property.range, TargetSort.Invalid, false);

        foreach (var friend in friends)
        {
            HealTarget(friend, HealType.MaxHP, atkRatio);

            // Each friend gets the whole parameter array, so the buff reads its attack ratio and
            // life time from the same slots.
            AddBuff(friend, "Samayi_Buff", Property.parameters);

            PlayEffectOnce(friend.gameObject, "fx_common_buff_heal_01");
        }
    }

}

public class Samayi_Buff : ActorBuffScript, IBuffScript
{
    public int[] Parameters
    {
        get;
        set;
    }

    public BuffProperty Property
    {
        get;
        set;
    }

    public BaseCharacter Caster
    {
        set { SetCaster(value); }
    }

    public BaseCharacter Subject
    {
        set { SetOwner(value as MRCharacter); }
    }

    public float GetLifeTime()
    {
        // Life time is slot 2 of the skill's parameters, converted from int to float.
        return Parameters[(int)Samayi.Index.LifeTime];
    }

    public float GetRepeatTime()
    {
        return 0f;
    }

    public bool IsUpdate
    {
        get
        { return false; }
    }

    public string PropertyName
    {
        get
        { return string.Empty; }
    }

    public int atkRatio;

    public void Begin()
    {
        // Begin and End read the same slot, so the ratio added here is removed exactly at End; for
        // example, 20 is added and then 20 is subtracted.
        int atkRatio = Parameters[(int)Samayi.Index.AtkRatio];
        AddAtkRatio(atkRatio);
    }

    public void Repeat()
    {

    }

    public void Update()
    {

    }

    public void End()
    {
        int atkRatio = Parameters[(int)Samayi.Index.AtkRatio];
        AddAtkRatio(-atkRatio);
    }

    public void Reset()
    {

    }

}
