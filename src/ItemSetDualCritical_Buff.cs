/*
 * Adds critical chance (parameter1 plus VIP rate, capped at MaxCriticalRatio) and critical damage
 * (parameter2 plus VIP rate, uncapped) in Begin, and subtracts both stored amounts in End.
 */
using UnityEngine;

public class ItemSetDualCritical_Buff : ActorBuffScript, SharedEngine.Game.IBuffScript
{
	#region constant
	/// <summary>
	/// Caps only the critical chance part; critical damage has no limit here.
	/// </summary>
	const int MaxCriticalRatio = 75;
	#endregion

    #region Field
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
        // Example: parameter1 70 and VIP rate 10 give 80, clamped to 75; parameter2 50 gives 60 on
        // the next line.
        m_buffRatio01 = Mathf.Min(Property.parameter1 + GetVIPSetBuffRate(), MaxCriticalRatio);
        m_buffRatio02 = Property.parameter2 + GetVIPSetBuffRate();
        AddCritical(m_buffRatio01);
        AddCriticalDamage(m_buffRatio02);
    }
    public void Repeat()
    {
    }
    public void Update()
    {
    }
    public void End()
    {
        // The stored fields are negated, so the clamped 75 comes off, not the raw 80.
        AddCritical(-m_buffRatio01);
        AddCriticalDamage(-m_buffRatio02);
    }
    public void Reset()
    {
    }
    #endregion
}
