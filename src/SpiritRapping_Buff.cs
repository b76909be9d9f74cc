/*
 * Behaves the same as SpiritRappingM_Buff: it reads its life time, attack speed and critical
 * through SpiritRappingM.Index, adds the two bonuses at Begin and subtracts them at End.
 */
using System;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

public class SpiritRapping_Buff : ActorBuffScript, IBuffScript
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
        // The slot layout comes from SpiritRappingM.Index, so the parameters given must follow
        // that order.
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
        // Removal uses the same slots as Begin, so the bonuses cancel exactly.
        int atkSpeed = Parameters[(int)SpiritRappingM.Index.AtkSpeed];
        int critical = Parameters[(int)SpiritRappingM.Index.Critical];

        AddAtkSpeedRatio(-atkSpeed);
        AddCritical(-critical);
    }

    /// <summary>
    /// The empty Reset leaves the bonuses in place.
    /// </summary>
    public void Reset()
    {

    }
}
