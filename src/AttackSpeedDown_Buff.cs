/*
 * Buff that lowers its owner's attack speed ratio by Parameters[1] for a lifetime of
 * Parameters[0]. Begin subtracts the ratio and End adds it back, and each step calls
 * ApplyAttackSpeed. A Begin/End pair therefore cancels out: a ratio of 20 goes -20, then +20.
 */
using UnityEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

public class AttackSpeedDown_Buff : ActorBuffScript, IBuffScript
{
    public int[] Parameters { get; set; }

    public BuffProperty Property { get; set; }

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
        return Parameters[0];
    }

    public float GetRepeatTime()
    {
        return 0;
    }

    public bool IsUpdate
    {
        get { return false; }
    }

    public string PropertyName
    {
        get { return string.Empty; }
    }

    public int speedRatio = 0;

    public void Begin()
    {
        speedRatio = Parameters[1];
        AddAtkSpeedRatio(-speedRatio);
        ApplyAttackSpeed();
    }

    public void Repeat()
    {

    }

    public void Update()
    {

    }

    public void End()
    {
        // The ratio is read again here, so the amount restored matches what Begin removed as long
        // as Parameters is unchanged.
        speedRatio = Parameters[1];
        AddAtkSpeedRatio(speedRatio);
        ApplyAttackSpeed();
    }

    public void Reset()
    {
    }
}
