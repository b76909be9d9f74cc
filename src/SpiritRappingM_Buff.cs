/*
 * A timed buff that raises the attack speed ratio and the critical by amounts from the skill's
 * parameters when it begins, and removes the same amounts when it ends.
 */
using System;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;

public class SpiritRappingM_Buff : ActorBuffScript, IBuffScript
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
        // Life time is parameter slot 0, returned as a float.
        return Parameters[(int)SpiritRappingM.Index.LifeTime];
    }

    public float GetRepeatTime()
    {
        return 0f;
    }

    public bool IsUpdate
    {
        get { return false; }
    }

    public string PropertyName
    {
        get { return string.Empty; }
    }

    public void Begin()
    {
        // Both values are read from Parameters again at End, so the removal mirrors this addition;
        // for example, +15 speed and +10 critical are later undone by -15 and -10.
        int atkSpeed = Parameters[(int)SpiritRappingM.Index.AtkSpeed];
        int critical = Parameters[(int)SpiritRappingM.Index.Critical];

        AddAtkSpeedRatio(atkSpeed);
        AddCritical(critical);
    }

    public void Repeat()
    {

    }

    public void Update()
    {

    }

    public void End()
    {
        int atkSpeed = Parameters[(int)SpiritRappingM.Index.AtkSpeed];
        int critical = Parameters[(int)SpiritRappingM.Index.Critical];

        AddAtkSpeedRatio(-atkSpeed);
        AddCritical(-critical);
    }

    /// <summary>
    /// Reset does nothing, so a reset keeps the current bonuses without adding them again.
    /// </summary>
    public void Reset()
    {

    }

}
