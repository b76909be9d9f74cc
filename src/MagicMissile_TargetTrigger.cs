/*
 * Runs when a missile reaches its target. It hits Target with the DamageRatio slot (index 1 of
 * MagicMissile.Index) and plays the impact effect on it. It then pushes Target along (0, 0, -1)
 * through CreateMoveEvent with 1.0, 0.1 and 0.0.
 */
using SharedEngine;
using SharedEngine.Game;
using UnityEngine;
public class MagicMissile_TargetTrigger
  : TargetTriggerScript, ITargetTriggerScript
{
  public MagicMissile_TargetTrigger()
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

    PlayEffectOnce(Target.gameObject, "fx_pc_warlock_normal_hit_01");

    Vector3 direction = Vector3.zero;
    direction.z = -1.0f;
    CreateMoveEvent(Target.gameObject, direction, 1.0f, 0.1f, 0.0f);
  }
}
