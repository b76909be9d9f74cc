/*
 * Area trigger that damages enemies once on entry, then hits each living visitor every RepeatTime,
 * over a lifetime of LifeTime. The damage value and both times are read from the parameters
 * through LightningSpear.Index, whose slots 0 to 2 match LightningSpearM.Index.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;

class LightningSpear_Trigger
  : ActorScript, ITriggerScript
{
  public GameObject OwnerObject { set { SetOwner(value); } }
  public Trigger Trigger { get; set; }

  public int[] Parameters { get; set; }

  public bool IsAutoMove
  {
    get { return false; }
  }

  public bool IsDestroyAtMaxVisitor
  {
    get { return false; }
  }

  /// <summary>
  /// Stored in tenths: a LifeTime of 40 gives 4.0.
  /// </summary>
  public float LifeTime
  {
    get { return ((float)Parameters[(int)LightningSpear.Index.LifeTime] / 10.0f); }
  }

  public int MaxVisitorCount
  {
    get { return 0; }
  }


  public Relation Relation
  {
    get { return Relation.Enemy; }
  }

  public float RepeatTime
  {
    // Also in tenths: a RefeatTime of 5 gives a RepeatTime of 0.5.
    get { return ((float)Parameters[(int)LightningSpear.Index.RefeatTime] / 10.0f); }
  }

  public float DelayTime
  {
    get { return 0.0f; }
  }

  public void OnBegin()
  {
  }

  public void OnStart()
  {
  }

  public void OnUpdate()
  {
  }

  public void OnEnd()
  {
    StopEffect();
  }

  public void OnEnter(GameObject visitor)
  {
    int result = Parameters[(int)LightningSpear.Index.DamageRatio];

    HitTarget(visitor, result, HitReason.Normal, true);

    PlayEffectOnce(visitor, Actor.HitEffect2);

    // The hit sound
    PlaySound(Actor.HitSound);
  }

  public void OnLeave(GameObject visitor)
  {
  }

  /// <summary>
  /// Hits every visitor still alive with the same DamageRatio as OnEnter, plus the impact effect
  /// and hit sound for each.
  /// </summary>
  public void OnRepeat(GameObject[] visitors)
  {
    // If there are no visitors, return
    if (visitors.Length == 0)
      return;

    int result = Parameters[(int)LightningSpear.Index.DamageRatio];

    foreach (GameObject visitor in visitors)
    {
      // Dead characters are skipped so a body left in the area takes no further hits.
      MRCharacter targetCharacter = visitor.GetComponent<MRCharacter>();
      if (targetCharacter.IsDead)
        continue;

      HitTarget(visitor, result, HitReason.Normal, true);

      PlayEffectOnce(visitor, Actor.HitEffect2);

      // The hit sound
      PlaySound(Actor.HitSound);
    }
  }

  public void OnDestroy(GameObject[] visitors)
  {
  }
}
