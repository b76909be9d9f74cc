/*
 * Targeted hit that also damages nearby enemies. OnBegin plays only the first hit effect, with no
 * trigger effect. When the move ends with a target still set, it plays a fixed explosion effect on
 * the target and hits it for 100. It then hits each enemy found within 5 for another 100, with
 * effect and sound.
 */
using SharedEngine.Game;
using UnityEngine;

public class DamageTargetLauncher : TargetTriggerScript, ITargetTriggerScript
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
        if (null == Target)
            return;

        PlayEffectOnce(Target.gameObject, "fx_pc_launcher_normal_explo_01");
        HitTarget(Target, 100, HitReason.Normal);
        PlaySound(HitSound);

        // The search sorts by inverse distance, passes -1 and the actor's current target. Each
        // enemy returned takes the full 100, so three nearby enemies add 300 damage in total
        // beyond the main hit.
        var enemies = FindEnemies(5f, TargetSort.Distance | TargetSort.Inverse, true, -1, Actor.TargetCharacter);
        foreach (var enemy in enemies)
        {
            PlayEffectOnce(enemy.gameObject, HitEffect2);
            HitTarget(enemy, 100, HitReason.Normal);
            PlaySound(HitSound);
        }
    }
}
