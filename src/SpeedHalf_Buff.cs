/*
 * Lowers the owner's speed ratio by 50 in Begin and restores it by adding 50 in End, with a fixed
 * lifetime of 5 seconds returned by GetLifeTime.
 */
using UnityEngine;


/// <summary>
/// 5초간 이동속도 50% 감소 버프
/// </summary>
public class SpeedHalf_Buff : ActorBuffScript, SharedEngine.Game.IBuffScript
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
            this.SetOwner(value as MRCharacter);
        }
    }

    public float GetLifeTime()
    {
        return 5.0f;
    }

    public float GetRepeatTime()
    {
        return 0f;
    }

    public bool IsUpdate
    {
        get
        {
            return true;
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
        // Must stay the exact negative of the End value so the ratio returns to its prior value.
        AddSpeedRatio(-50);
    }

    public void Repeat()
    {
    }

    public void Update()
    {
    }

    public void End()
    {
        AddSpeedRatio(50);
    }

    public void Reset()
    {
    }
}
