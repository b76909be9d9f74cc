/*
 * Changes the owner's speed for a fixed 15 seconds. Begin adds the property's parameter1 to the
 * attack speed ratio and parameter2 to the movement speed ratio. End subtracts the same two
 * values. ApplyAttackSpeed is called after both changes so the new ratio takes effect, and the
 * matching add and subtract calls return both ratios to where they started.
 */
using UnityEngine;
using SharedEngine.Game;
using SharedEngine.Command;
using SharedEngine.Tables;

public class GreenSpinelDragonBreath_Buff : ActorBuffScript, IBuffScript
{
    public int speedRatio;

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
        // Fixed at 15 seconds; the Parameters passed in do not affect it.
        return 15f;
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
        int atkSpeedRatio = Property.parameter1;
        int speedRatio = Property.parameter2;

        AddAtkSpeedRatio(atkSpeedRatio);
        AddSpeedRatio(speedRatio);

        // Re-applies attack speed after the ratio change. End does the same after the subtraction.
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
        int atkSpeedRatio = Property.parameter1;
        int speedRatio = Property.parameter2;

        // Negates exactly what Begin added. For example, +20 and then -20 leaves the ratio
        // unchanged.
        AddAtkSpeedRatio(-atkSpeedRatio);
        AddSpeedRatio(-speedRatio);

        ApplyAttackSpeed();
    }

    public void Reset()
    {
    }
}
