/*
 * Raises the owner's critical stats for a fixed 15 seconds. Begin adds the property's parameter1
 * to critical rate and parameter2 to critical damage, and End subtracts the same two values. Both
 * methods read the property again, so the property must not change between Begin and End for the
 * stats to return exactly to where they were.
 */
using UnityEngine;
using SharedEngine.Game;
using SharedEngine.Command;
using SharedEngine.Tables;

public class BlueSpinelDragonBreath_Buff : ActorBuffScript, IBuffScript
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
        // The lifetime ignores Parameters and is always 15 seconds.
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
        int addCritical = Property.parameter1;
        int addCriticalDamage = Property.parameter2;

        AddCritical(addCritical);
        AddCriticalDamage(addCriticalDamage);
    }

    public void Repeat()
    {
    }

    public void Update()
    {
    }

    public void End()
    {
        int addCritical = Property.parameter1;
        int addCriticalDamage = Property.parameter2;

        // Negating the values undoes Begin. For example, +10 followed by -10 leaves critical rate
        // where it was before the buff.
        AddCritical(-addCritical);
        AddCriticalDamage(-addCriticalDamage);
    }

    public void Reset()
    {
    }
}
