/*
 * Targeted moving hit worth 100. OnBegin plays the owner's first hit effect and the trigger effect
 * on the trigger object. When the move ends with a target still set, OnDoneMove plays the second
 * hit effect on it, deals 100 and plays the hit sound.
 */
using SharedEngine.Game;
using UnityEngine;

public class DamageTarget : TargetTriggerScript, ITargetTriggerScript
{

    public int[] Parameters
    {
        get; set;
    }

    public TargetTrigger TargetTrigger
    {
        get; set;
    }

    public GameObject OwnerObject
    {
        set
        {
            SetOwner(value);
        }
    }

    public GameObject TargetObject
    {
        set
        {
            SetTarget(value);
        }
    }

    public void OnBegin()
    {
        PlayEffectOnce(HitEffect1);

        PlayEffect(TargetTrigger.gameObject, TriggerEffect);
    }

    public void OnEnd()
    {
    }

    public void OnUpdate()
    {
    }

    public void OnDoneMove()
    {
        // With the target gone, the finished move neither hits nor plays anything.
        if (null == Target)
            return;

        PlayEffectOnce(Target.gameObject, HitEffect2);
        HitTarget(Target, 100, HitReason.Normal);
        PlaySound(HitSound);
    }
}
