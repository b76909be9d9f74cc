/*
 * Raises the owner's defense ratio by Property.parameter1 in Begin and lowers it by the same value
 * in End; only that one table column is used.
 */
using UnityEngine;

/// <summary>
/// 나이트 - 세트 2, 투사의 의식, 방어량 증가
/// </summary>
public class Ch_Passive_Knight : ActorBuffScript, SharedEngine.Game.IBuffScript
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
            // SetOwner gets null when the subject is not an MRCharacter, because of the as cast.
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
        AddDefRatio(value);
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
        // With parameter1 at 8, Begin adds 8 and this adds -8, a net change of zero.
        AddDefRatio(-value);
    }

    public void Reset()
    {
    }
}
