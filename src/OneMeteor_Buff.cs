/*
 * Periodic damage buff. Begin stores the caster's hit info without a critical roll. Each repeat
 * rolls the critical again on that stored info and hits the buffed character with the ratio at
 * Parameters[2]. Lifetime and repeat interval come from Parameters[1] and Parameters[3], with the
 * int values returned as float.
 */
using UnityEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

//============================================================= ==================

public class OneMeteor_Buff : ActorBuffScript, IBuffScript
{
    /// <summary>
    /// Filled once in Begin and reused by every Repeat, so Repeat relies on Begin having run first.
    /// </summary>
    public HitInfo hitInfo;

    public int[] Parameters { get; set; }
    public BuffProperty Property { get; set; }
    public BaseCharacter Caster { set { SetCaster(value); } }
    public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }

    public float GetLifeTime() { return Parameters[1]; }
    public float GetRepeatTime() { return Parameters[3]; }
    public bool IsUpdate { get { return false; } }
    public string PropertyName { get { return string.Empty; } }

    //============================================================= ==================

    public void Begin()
    {
        hitInfo = caster.GetHitInfoNoCritical();
    }

    //============================================================= ==================

    public void Repeat()
    {
        if (IsDead()) return;

        // The critical is recalculated on each tick, so ticks can differ in whether they crit,
        // while the rest of the stored info stays as Begin set it.
        hitInfo.CalcCritical();
        hitInfo.hitReason = HitReason.Normal;
		int damageRatio = Parameters[2];
        HitSelf(hitInfo, damageRatio, true);
    }

    //============================================================= ==================

    public void Update()
    {
    }

    //============================================================= ==================

    public void End()
    {
    }

    //============================================================= ==================

    public void Reset()
    {
    }
}
