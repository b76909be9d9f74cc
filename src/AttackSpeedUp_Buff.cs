/*
 * Buff that raises its owner's attack speed ratio by Parameters[1] for a lifetime of
 * Parameters[0]. Begin adds the ratio and End subtracts it, and each change is followed by
 * ApplyAttackSpeed. It has no repeat interval and no per-frame update.
 */
using UnityEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

public class AttackSpeedUp_Buff : ActorBuffScript, IBuffScript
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
        // speedRatio is set from Parameters[1] in both Begin and End, so its starting value of 0
        // never affects the adjustment.
        speedRatio = Parameters[1];
        AddAtkSpeedRatio(speedRatio);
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
        speedRatio = Parameters[1];
        AddAtkSpeedRatio(-speedRatio);
        ApplyAttackSpeed();
    }

    public void Reset()
    {
    }
}
