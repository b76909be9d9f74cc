/*
 * Raises the owner's defense ratio by Property.parameter1 and critical damage by parameter2 in
 * Begin, and lowers both by the same amounts in End, so a Begin followed by End leaves both stats
 * where they started.
 */
using UnityEngine;

/// <summary>
/// 드래곤 나이트 - 세트 2, 수호자의 무구, 방어량 증가, 치명타 대미지 증가
/// </summary>
public class Ch_Passive_DragonKnight : ActorBuffScript, SharedEngine.Game.IBuffScript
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
            // A subject that is not an MRCharacter reaches SetOwner as null through the as cast.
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
        AddDefRatio(value01);
        AddCriticalDamage(value02);
    }

    public void Repeat()
    {
    }

    public void Update()
    {
    }

    public void End()
    {
        int value01 = Property.parameter1;
        int value02 = Property.parameter2;
        // Example: parameter1 5 and parameter2 20 give AddDefRatio(-5) and AddCriticalDamage(-20)
        // here, undoing Begin.
        AddDefRatio(-value01);
        AddCriticalDamage(-value02);
    }

    public void Reset()
    {
    }
}
