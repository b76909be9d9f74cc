/*
 * When a CriticalShot2 trigger finishes moving, it deals a critical hit to its target using the
 * DamageRatio at index 0 of the forwarded parameters and plays a hit effect on the target.
 */
using UnityEngine;
using TargetTrigger = SharedEngine.Game.TargetTrigger;

public class CriticalShot2_TargetTrigger : TargetTriggerScript, SharedEngine.Game.ITargetTriggerScript
{
    public int[] Parameters { get; set; }
    public TargetTrigger TargetTrigger { get; set; }
    public GameObject OwnerObject { set { SetOwner(value); } }
    public GameObject TargetObject { set { SetTarget(value); } }
    //-----------------------------------
    public void OnBegin() { }
    public void OnEnd() { }
    public void OnUpdate() { }
    public void OnDoneMove()
    {
        // The parameters array comes from CriticalShot2, so an empty array throws here.
        int damageRatio = Parameters[(int)CriticalShot2.Index.DamageRatio];
        HitTargetCritical(Target, damageRatio, HitReason.Skill, true);
        PlayEffectOnce(Target.gameObject, "fx_cm_huangzhong_skillhit_01");
    }
}
