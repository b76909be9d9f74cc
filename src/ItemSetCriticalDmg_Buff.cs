/*
 * Raises critical damage by Property.parameter1 plus the VIP set rate in Begin and removes the
 * stored sum in End.
 */
using UnityEngine;

public class ItemSetCriticalDmg_Buff : ActorBuffScript, SharedEngine.Game.IBuffScript
{
    #region Field
    /// <summary>
    /// Holds the amount added in Begin, so End reverses that exact figure even if GetVIPSetBuffRate
    /// returns something else later.
    /// </summary>
    int m_buffRatio;
    #endregion

    #region Interface Property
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
            this.SetOwner (value as MRCharacter);
        }
    }
    #endregion

    #region Interface Method
    public float GetLifeTime()
    {
        return 0f;
    }
    public float GetRepeatTime()
    {
        return 0f;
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
        // Unlike the critical chance buffs, this sum has no upper cap; e.g. 30 plus a VIP rate of
        // 10 adds 40.
        m_buffRatio = Property.parameter1 + GetVIPSetBuffRate();
        AddCriticalDamage (m_buffRatio);
    }
    public void Repeat()
    {
    }
    public void Update()
    {
    }
    public void End()
    {
        AddCriticalDamage (-m_buffRatio);
    }
    public void Reset()
    {
    }
    #endregion
}
