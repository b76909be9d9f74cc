/*
 * A buff that changes incoming hits while it is active. Begin registers ObserveHitInfo as a hit
 * observer and End removes it, so the change applies only between those calls. The lifetime is
 * slot 0 in seconds, with no repeat interval and no per-frame update.
 */
using Shared;
using SharedEngine.Game;
using SharedEngine.Tables;

/// <summary>
/// While active, any ranged hit (HitType.Range) deals no damage.
/// </summary>
public class RangeShield_Buff : ActorBuffScript, IBuffScript
{
    public HitInfo hitInfo;

    #region IBuffScript implementation
    public int[] Parameters { get; set; }
    public SharedEngine.Tables.BuffProperty Property { get; set; }
    public BaseCharacter Caster { set { SetCaster(value); } }
    /// <summary>
    /// The `as` cast gives null when the subject is not an MRCharacter, and that null is passed to
    /// SetOwner.
    /// </summary>
    public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }

    public float GetLifeTime() { return (float)Parameters[0]; }
    public float GetRepeatTime() { return 0f; }
    public bool IsUpdate { get { return false; } }
    public string PropertyName { get { return string.Empty; } }

    public void Begin()
    {
        AddHitObserver(ObserveHitInfo);
    }

    public void Repeat()
    {
    }

    public void Update()
    {
    }

    public void End()
    {
        // The same method group must be removed here as was added in Begin, or the observer would
        // stay attached.
        RemoveHitObserver(ObserveHitInfo);
    }

    /// <summary>
    /// Because the hit info is passed by ref, the change applies to the hit being processed. Only
    /// the damage is zeroed; every other field is left as it was.
    /// </summary>
    public void ObserveHitInfo(ref HitInfo hitInfo)
    {
        if (hitInfo.hitType == HitType.Range)
        {
            hitInfo.damage = 0;
        }
    }

    public void Reset()
    {
    }
    #endregion
}
