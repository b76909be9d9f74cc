/*
 * A buff that raises its owner's defense ratio by the DefRatio parameter in Begin and subtracts
 * the same amount in End. It lasts for the LifeTime parameter, with no repeat and no per-frame
 * update.
 */
using UnityEngine;
using SharedEngine;
using SharedEngine.Tables;
using SharedEngine.Command;
using SharedEngine.Game;


/// <summary>
/// 격양
/// 전투력 부여
/// </summary>
public class Heroic_Buff : ActorBuffScript, IBuffScript
{
    #region IBuffScript Impl
    public enum Index
    {
        LifeTime,
        DefRatio,
    }	
    public int[] Parameters { get; set; }
    public BuffProperty Property { get; set; }  // Buff.csv 참조
    public BaseCharacter Caster { set { SetCaster(value); } }
    public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }
    /// <summary>
    /// Converts the int LifeTime to float. Parameters needs at least two entries so that Begin and
    /// End can read DefRatio.
    /// </summary>
    public float GetLifeTime() { return Parameters[(int)Index.LifeTime]; }
    public float GetRepeatTime() { return 0f; }
    public bool IsUpdate { get { return false; } }
    public string PropertyName { get { return string.Empty; } }
    #endregion


    #region IBuffScript
    public HitInfo hitInfo;
    #endregion

    #region IScript (Callback)
    public void Begin()
    {
        int defRatio = Parameters[(int)Index.DefRatio];
        AddDefRatio(defRatio);
    }
    public void Repeat() { }
    public void Update() { }
    public void End()
    {
        // The value is read from Parameters again, so Parameters must stay unchanged between Begin
        // and End. For example, DefRatio 20 is added and then 20 is removed, restoring the
        // original ratio.
        int defRatio = Parameters[(int)Index.DefRatio];
        AddDefRatio(-defRatio);
    }
    public void Reset() { }
    #endregion
}
