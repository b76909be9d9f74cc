/*
 * When a CriticalShot trigger finishes moving, it deals a critical hit to its target using the
 * DamageRatio at index 0 of CriticalShot's parameters and plays a hit effect on the target.
 */
using UnityEngine;
using TargetTrigger = SharedEngine.Game.TargetTrigger;

public class CriticalShot_TargetTrigger : TargetTriggerScript, SharedEngine.Game.ITargetTriggerScript
{
    public int[] Parameters {get;set;}    
    public TargetTrigger TargetTrigger {get;set;}
    public GameObject OwnerObject { set { SetOwner(value); } }
    public GameObject TargetObject { set { SetTarget(value); } }
    //-----------------------------------
    public void OnBegin() {}
    public void OnEnd() {}
    public void OnUpdate() {}
    public void OnDoneMove()
    {
        // This indexes with CriticalShot.Index, so an empty parameters array throws.
        int damageRatio = Parameters[(int)CriticalShot.Index.DamageRatio];
        HitTargetCritical(Target, damageRatio, HitReason.Skill, true);
        PlayEffectOnce(Target.gameObject, "fx_cm_huangzhong_skillhit_01");
    }
}
