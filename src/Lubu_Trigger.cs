/*
 * Two enemy-only hit areas that read the parameter layout of Lubu.Index. Lubu_Trigger01 damages
 * each enemy once as it enters. Lubu_Trigger02 lingers and damages everyone inside on each repeat
 * tick. Neither keeps state between calls, and both stop their effects in OnEnd.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using System;
using UnityEngine;

/// <summary>
/// Single hit area of 1.2 seconds that deals Parameters[0] once per entering enemy.
/// </summary>
class Lubu_Trigger01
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

  public float LifeTime
  {
    get { return 1.2f; }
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
    // A RepeatTime of 0 goes with the empty OnRepeat below, so only entry deals damage here.
    get { return 0; }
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
    // Index 0 is Lubu.Index.DamageRatio, the same value that Lubu_Trigger02 divides by three for
    // each tick.
    int result = Parameters[0];


    HitTarget(visitor, result, HitReason.Normal, true);

    PlayEffectOnce(visitor, Actor.HitEffect2);

    // The hit sound
    PlaySound(Actor.HitSound);
  }

  public void OnLeave(GameObject visitor)
  {
  }

  public void OnRepeat(GameObject[] visitors)
  {
  }

  public void OnDestroy(GameObject[] visitors)
  {
  }
}

/// <summary>
/// Lingering area that deals damage only on repeats, not on entry.
/// </summary>
class Lubu_Trigger02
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
  /// The life time is whole seconds, while RepeatTime below is in tenths.
  /// </summary>
  public float LifeTime
  {
    get { return Parameters[(int)Lubu.Index.LifeTime]; }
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
    // Tenths of a second: LifeTime 3 with RefeatTime 5 gives a 3 second area that ticks every 0.5
    // seconds.
    get { return ((float)Parameters[(int)Lubu.Index.RefeatTime] / 10.0f); }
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

  /// <summary>
  /// Entering does nothing, so an enemy first takes damage at the next repeat tick.
  /// </summary>
  public void OnEnter(GameObject visitor)
  {
  }

  public void OnLeave(GameObject visitor)
  {
  }

  public void OnRepeat(GameObject[] visitors)
  {
    // Integer division: 100 gives 33 per tick, and anything under 3 gives 0.
    int result = Parameters[(int)Lubu.Index.DamageRatio] /3;

    // An empty visitors array skips the loop, so no early return is needed.
    foreach (GameObject visitor in visitors)
    {
      // Every visitor is expected to carry an MRCharacter; dead ones are skipped so they are not
      // hit again.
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
