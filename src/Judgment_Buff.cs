/*
 * Buff whose Begin registers a hit observer that sets the damage of every observed hit to 0, and
 * whose End removes it; its lifetime comes from the BuffLifeTime slot of the parameters Judgment
 * passes in.
 */
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;
using System;
using UnityEngine;

public class Judgment_Buff : ActorBuffScript, IBuffScript
{
  public int[] Parameters { get; set; }

  public BuffProperty Property { get; set; }

  public BaseCharacter Caster { set { SetCaster(value); } }
  public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }

  /// <summary>
  /// The raw integer is used as the lifetime with no scaling, so a stored 5 gives 5.0.
  /// </summary>
  public float GetLifeTime()
  {
    return Parameters[(int)Judgment.Index.BuffLifeTime];
  }

  public float GetRepeatTime()
  {
    return 0.0f;
  }

  public bool IsUpdate
  {
    get { return false; }
  }

  public string PropertyName
  {
    get { return string.Empty; }
  }
  public HitInfo hitInfo;
  //no damage
  public void Begin()
  {
    AddHitObserver(new HitObserver(ObserveHitInfo));
  }

  public void Repeat()
  {

  }

  public void Update()
  {

  }

  public void End()
  {
    RemoveHitObserver(new HitObserver(ObserveHitInfo));
  }

  public void ObserveHitInfo(ref HitInfo hitInfo)
  {
    hitInfo.damage = 0;
  }

  public void Reset()
  {

  }
}
