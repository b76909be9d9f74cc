/*
 * Raises the attack ratio by parameter1 and the defense ratio by parameter2, each plus the VIP set
 * rate, and removes both stored sums in End.
 */
using UnityEngine;

public class ItemSetDualAtkDefUp_Buff : ActorBuffScript, SharedEngine.Game.IBuffScript
{
    #region Field
    /// <summary>
    /// Attack amount from Begin; m_buffRatio02 holds the defense amount, and End negates each
    /// field.
    /// </summary>
    int m_buffRatio01;
    int m_buffRatio02;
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
            this.SetOwner(value as MRCharacter);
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
        m_buffRatio01 = Property.parameter1 + GetVIPSetBuffRate();
        // GetVIPSetBuffRate is called once per stat, so the VIP rate is added to both; e.g. 10 and
        // 6 with rate 3 give 13 and 9.
        m_buffRatio02 = Property.parameter2 + GetVIPSetBuffRate();
        AddAtkRatio(m_buffRatio01);
        AddDefRatio(m_buffRatio02);
    }
    public void Repeat()
    {
    }
    public void Update()
    {
    }
    public void End()
    {
        AddAtkRatio(-m_buffRatio01);
        AddDefRatio(-m_buffRatio02);
    }
    public void Reset()
    {
    }
    #endregion
}
