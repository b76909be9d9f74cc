/*
 * Adds Property.parameter1 to the owner's critical chance in Begin and subtracts it in End;
 * parameter2 and Parameters are not used.
 */
using UnityEngine;

/// <summary>
/// 닌자 - 세트 2, 치명타 증가
/// </summary>
public class Ch_Passive_Ninja : ActorBuffScript, SharedEngine.Game.IBuffScript
{
    public int[] Parameters { get; set; }

    public SharedEngine.Tables.BuffProperty Property { get; set; }

    public SharedEngine.Game.BaseCharacter Caster
    {
        set
        {
            this.SetCaster(value);
        }
    }

    public SharedEngine.Game.BaseCharacter Subject
    {
        set
        {
            // The as cast means a subject that is not an MRCharacter reaches SetOwner as null.
            this.SetOwner(value as MRCharacter);
        }
    }

    public float GetLifeTime()
    {
        return 0;
    }

    public float GetRepeatTime()
    {
        return 0;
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
        int value = Property.parameter1;
        AddCritical(value);
    }

    public void Repeat()
    {
    }

    public void Update()
    {
    }

    public void End()
    {
        int value = Property.parameter1;
        // The value is reread here, so the subtraction equals the Begin addition only while
        // Property is the same; unlike ItemSetCritical_Buff, no 75 cap applies.
        AddCritical(-value);
    }

    public void Reset()
    {
    }
}
