/*
 * Debuff that passes -DeBuffRatio to AddDefRatio when it begins and adds the same amount back when
 * it ends; it lasts LifeTime / 10.
 */
using System;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;

public class LightningSpearM_Buff : ActorBuffScript, IBuffScript
{
  public int[] Parameters { get; set; }

  public BuffProperty Property { get; set; }

  public BaseCharacter Caster { set { SetCaster(value); } }
  public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }

  public float GetLifeTime()
  {
    // Stored in tenths: a LifeTime of 35 gives 3.5.
    return (float)Parameters[(int)LightningSpearM.Index.LifeTime] / 10.0f;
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
  /// <summary>
  /// Holds the amount subtracted in Begin so that End restores exactly that amount.
  /// </summary>
  public int defRatio;
  public void Begin()
  {
    defRatio = Parameters[(int)LightningSpearM.Index.DeBuffRatio];
    AddDefRatio(-defRatio);
  }

  public void Repeat()
  {

  }

  public void Update()
  {

  }

  public void End()
  {
    AddDefRatio(defRatio);
  }

  public void Reset()
  {

  }
}
