/*
 * Raises the owner's attack ratio by Property.parameter1 in Begin and removes the same amount in
 * End.
 */
using UnityEngine;


/// <summary>
/// 공격력 증가버프
/// </summary>
public class IncreaseStartingAtk_Buff : ActorBuffScript, SharedEngine.Game.IBuffScript
{
    public int[] Parameters { get; set; }

    public SharedEngine.Tables.BuffProperty Property { get; set; }

    public SharedEngine.Game.BaseCharacter Caster{
        set{
            this.SetCaster(value);
        }
    }

    public SharedEngine.Game.BaseCharacter Subject{
        set{
            // The as cast gives SetOwner null when the subject is not an MRCharacter.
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
        // parameter1 is passed unchanged to AddAtkRatio.
        int level = Property.parameter1;
        AddAtkRatio(level);
    }

    public void Repeat()
    {
    }

    public void Update()
    {
    }

    public void End()
    {
        // End rereads parameter1, so e.g. 10 added becomes -10 here only if Property is unchanged.
        int level = Property.parameter1;
        AddAtkRatio(-level);
    }

    public void Reset()
    {
    }
}
