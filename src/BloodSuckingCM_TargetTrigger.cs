/*
 * When a BloodSuckingCM trigger finishes moving, its target is healed by a max-HP ratio taken from
 * the parameter array the skill passed along.
 */
using UnityEngine;
using TargetTrigger = SharedEngine.Game.TargetTrigger;

public class BloodSuckingCM_TargetTrigger : TargetTriggerScript, SharedEngine.Game.ITargetTriggerScript
{
    public int[] Parameters {get;set;}
    public TargetTrigger TargetTrigger {get;set;}
    public GameObject OwnerObject { set { SetOwner(value); } }
    public GameObject TargetObject { set { SetTarget(value); } }
    //-----------------------------------
    public void OnBegin() { }
    public void OnEnd() { }
    public void OnUpdate() { }
    public void OnDoneMove()
    {
        // This is index 2, so an array with fewer than three entries throws here.
        int healRatio = Parameters[(int)BloodSuckingCM.Index.HealRatio];
        HealTarget(Target, HealType.MaxHP, healRatio);
    }
}
