/*
 * Carries the strike from the caster toward its target. When the movement is done, it spawns the
 * t_mt_skill_zeous_01 trigger at the target's position with the same parameters.
 */
using SharedEngine;
using SharedEngine.Game;
using UnityEngine;
public class LightningSpearM_TargetTrigger
  : TargetTriggerScript, ITargetTriggerScript
{
  public int[] Parameters { get; set; }

  public TargetTrigger TargetTrigger { get; set; }

  public GameObject OwnerObject { set { SetOwner(value); } }
  public GameObject TargetObject { set { SetTarget(value); } }
  /// <summary>
  /// Set in OnBegin from Target when one exists; OnDoneMove reads its position.
  /// </summary>
  private MRCharacter currentTarget;

  public void OnBegin()
  {
    if (null != Target)
    {
      currentTarget = Target;
    }
  }

  public void OnEnd()
  {
    StopEffect();
  }

  public void OnUpdate()
  {

  }

  public void OnDoneMove()
  {
    Vector3 position = currentTarget.transform.position;

    CreateTrigger("t_mt_skill_zeous_01", position, Parameters);
  }
}
