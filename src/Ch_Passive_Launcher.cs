/*
 * Raises the owner's attack speed ratio by Property.parameter1 in Begin and removes that same
 * amount in End; the second table column and Parameters are not read.
 */
using UnityEngine;

/// <summary>
/// 론처 - 세트 2, 어썰트 슈트, 공격 속도 증가
/// </summary>
public class Ch_Passive_Launcher : ActorBuffScript, SharedEngine.Game.IBuffScript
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
            // A subject of any type other than MRCharacter becomes a null owner through the as
            // cast.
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
        AddAtkSpeedRatio(value);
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
        // Negating the reread value reverses Begin exactly only while Property is unchanged.
        AddAtkSpeedRatio(-value);
    }

    public void Reset()
    {
    }
}
