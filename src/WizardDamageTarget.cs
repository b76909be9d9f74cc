/*
 * Targeted wizard hit. OnBegin plays the owner's first hit effect. When the move finishes with a
 * target still set, OnDoneMove plays the second hit effect on the target and deals 100. It then
 * spawns a line effect joined from the actor's weapon node to the target's center node, and plays
 * the hit sound.
 */
using SharedEngine.Game;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class WizardDamageTarget : TargetTriggerScript, ITargetTriggerScript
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
    }

    public void OnEnd()
    {
    }

    public void OnUpdate()
    {
    }

    public void OnDoneMove()
    {
        // A null target ends here, so no line effect is created.
        if (null == Target)
            return;

        PlayEffectOnce(Target.gameObject, HitEffect2);
        HitTarget(Target, 100, HitReason.Normal);

        var lineFX = PlayEffectOnce("fx_pc_wizard_normal_01") as LineFX;
        PlaySound(HitSound);

        // The line's two points are added after the sound, joining the actor's weapon node to the
        // target's center node.
        lineFX.AddPoints(Actor.WeaponFXNode, Target.CenterFXNode);
    }
}
