/*
 * Water variant of the missile impact, with the same DamageRatio hit and (0, 0, -1) push as
 * MagicMissile_TargetTrigger. It plays its water hit effect through PlayEffect rather than
 * PlayEffectOnce, and it also plays the actor's hit sound.
 */
using SharedEngine;
using SharedEngine.Game;
using UnityEngine;
public class MagicMissile_TargetTrigger_water
  : TargetTriggerScript, ITargetTriggerScript
{
  public MagicMissile_TargetTrigger_water()
  {
  }

  public int[] Parameters { get; set; }

  public TargetTrigger TargetTrigger { get; set; }

  public GameObject OwnerObject { set { SetOwner(value); } }
  public GameObject TargetObject { set { SetTarget(value); } }

  public void OnBegin()
  {
  }

  public void OnEnd()
  {
  }

  public void OnUpdate()
  {
  }

  public void OnDoneMove()
  {
    int result = Parameters[(int)MagicMissile.Index.DamageRatio];
    HitTarget(Target, result, HitReason.Normal, true);

    PlayEffect(Target.gameObject, "fx_common_hit_water_01");

    PlaySound(Actor.HitSound);

    Vector3 direction = Vector3.zero;
    direction.z = -1.0f;
    CreateMoveEvent(Target.gameObject, direction, 1.0f, 0.1f, 0.0f);
  }
}
