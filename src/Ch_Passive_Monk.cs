/*
 * Raises critical chance by Property.parameter1 and the max HP ratio by parameter2 in Begin, and
 * lowers them by the same amounts in End, leaving no net change once both have run.
 */
using UnityEngine;

/// <summary>
/// 몽크 - 세트 2, 속죄의 흔적, 치명타 증가, 체력 증가
/// </summary>
public class Ch_Passive_Monk : ActorBuffScript, SharedEngine.Game.IBuffScript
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
            // Any subject that is not an MRCharacter is passed to SetOwner as null.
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
        int value01 = Property.parameter1;
        int value02 = Property.parameter2;
        AddCritical(value01);
        AddMaxHPRatio(value02);
    }

    public void Repeat()
    {
    }

    public void Update()
    {
    }

    public void End()
    {
        // Not cached from Begin, so Property must still hold the row used then for the two calls
        // to cancel.
        int value01 = Property.parameter1;
        int value02 = Property.parameter2;
        AddCritical(-value01);
        AddMaxHPRatio(-value02);
    }

    public void Reset()
    {
    }
}
