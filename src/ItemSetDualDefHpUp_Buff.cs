/*
 * Raises the defense ratio by parameter1 and the max HP ratio by parameter2, each with the VIP set
 * rate added, and End subtracts the two sums saved in Begin.
 */
using UnityEngine;

public class ItemSetDualDefHpUp_Buff : ActorBuffScript, SharedEngine.Game.IBuffScript
{
    #region Field
    /// <summary>
    /// Defense amount; m_buffRatio02 holds the HP amount. Both are written only in Begin.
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
        m_buffRatio01 = Property.parameter1 + GetVIPSetBuffRate();
        // The VIP rate is added to each stat separately; parameter1 4, parameter2 10 and rate 2
        // give 6 and 12.
        m_buffRatio02 = Property.parameter2 + GetVIPSetBuffRate();
        AddDefRatio(m_buffRatio01);
        AddMaxHPRatio(m_buffRatio02);
    }
    public void Repeat()
    {
    }
    public void Update()
    {
    }
    public void End()
    {
        AddDefRatio(-m_buffRatio01);
        AddMaxHPRatio(-m_buffRatio02);
    }
    public void Reset()
    {
    }
    #endregion
}
