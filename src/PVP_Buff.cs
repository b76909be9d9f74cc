/*
 * Adds a fixed 200 to the owner's max HP ratio in Begin and subtracts the same 200 in End; unlike
 * the table-driven buffs, neither Property nor Parameters is read.
 */
using UnityEngine;

/// <summary>
/// PVP에서 적을 죽였을 경우, 체력 200% 증가로 죽이기 어려워지도록 만듬
/// </summary>
public class PVP_Buff : ActorBuffScript, SharedEngine.Game.IBuffScript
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
        // Fixed in code; changing it requires changing End's -200 to match, or the ratio drifts on
        // each use.
        AddMaxHPRatio(200);
    }

    public void Repeat()
    {
    }

    public void Update()
    {
    }

    public void End()
    {
        AddMaxHPRatio(-200);
    }

    public void Reset()
    {
    }
}
