/*
 * Gives the caster a timed speed boost. After the wind-up, StimPack adds StimPack_Buff with
 * Property.parameters, and the buff reads its life time, attack speed ratio and move speed ratio
 * from that array through StimPack.Index. Begin adds both ratios and re-applies attack speed. End
 * subtracts the same values and re-applies it again, so the two methods must stay mirror images.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;


public class StimPack : ActorScript, ISkillScript
{
    public enum Index
    {
        BuffLifeTime,
        AtkSpeedRatio,
        MoveSpeedRatio,
    }

    public StimPack()
    {
    }

    public Skill.Condition GetCondition()
    {
        return Skill.Condition.Available;
    }

    /// <summary>
    /// Manual use is always allowed, but the AI uses it only with its target within Property.range.
    /// </summary>
    public Skill.Condition GetAICondition()
    {
        return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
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
        get
        {
            return 1;
        }
    }

    public string AnimationName
    {
        get
        {
            return Property.animation;
        }
    }

    public float Duration
    {
        get
        {
            return 0.0f;
        }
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

        if (IsDead())
        {
            yield break;
        }

        // The buff goes on the caster only, and only if the caster survived the wind-up.
        AddBuff("StimPack_Buff", Property.parameters);
    }	
}

public class StimPack_Buff : ActorBuffScript, IBuffScript
{
    public StimPack_Buff()
    {        
    }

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
        return Parameters[(int)StimPack.Index.BuffLifeTime];
    }

    public float GetRepeatTime()
    {
        return 0.0f;
    }

    public bool IsUpdate
    {
        get
        {
            return false;
        }
    }

    public string PropertyName
    {
        get
        {
            return string.Empty;
        }
    }

    public void Begin()
    {
        int atkSpeedRatio = Parameters[(int)StimPack.Index.AtkSpeedRatio];
        int moveSpeedRatio = Parameters[(int)StimPack.Index.MoveSpeedRatio];

        AddSpeedRatio(moveSpeedRatio);
        AddAtkSpeedRatio(atkSpeedRatio);

        // ApplyAttackSpeed runs after AddAtkSpeedRatio, so it works from the updated ratio.
        ApplyAttackSpeed();

        PlayEffect("fx_common_buff_speed_01");
    }

    public void Repeat()
    {
    }

    public void Update()
    {
    }

    public void End()
    {
        // Values are read again from Parameters instead of being saved in Begin, so the array must
        // not change for the buff to cancel exactly. For example, +20 in Begin and -20 here leave
        // the ratios where they were.
        int atkSpeedRatio = Parameters[(int)StimPack.Index.AtkSpeedRatio];
        int moveSpeedRatio = Parameters[(int)StimPack.Index.MoveSpeedRatio];

        AddSpeedRatio(-moveSpeedRatio);
        AddAtkSpeedRatio(-atkSpeedRatio);

        ApplyAttackSpeed();        
        StopEffect();
    }

    public void Reset()
    {
    }
}
