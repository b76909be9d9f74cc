/*
 * Raises critical chance by parameter1 plus the VIP set rate, clamped to MaxCriticalRatio, and
 * removes the stored clamped amount in End.
 */
using UnityEngine;

public class ItemSetCritical_Buff : ActorBuffScript, SharedEngine.Game.IBuffScript
{
	#region constant
	/// <summary>
	/// Upper bound on the critical amount this single buff adds.
	/// </summary>
	const int MaxCriticalRatio = 75;
	#endregion

    #region Field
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
        // Example: parameter1 60 and VIP rate 20 sum to 80, so Mathf.Min stores 75; storing the
        // clamped value is what lets End subtract the same 75.
        m_buffRatio = Mathf.Min(Property.parameter1 + GetVIPSetBuffRate(), MaxCriticalRatio);
        AddCritical (m_buffRatio);
    }
    public void Repeat()
    {
    }
    public void Update()
    {
    }
    public void End()
    {
        AddCritical (-m_buffRatio);
    }
    public void Reset()
    {
    }
    #endregion
}
