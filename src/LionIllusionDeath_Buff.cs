/*
 * Makes its owner wander. AI is disabled at Begin, the owner is sent to a random position at Begin
 * and at every repeat, and AI is re-enabled at End.
 */
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;
using System;
using UnityEngine;

public class LionIllusionDeath_Buff : ActorBuffScript, IBuffScript
{
  public int[] Parameters { get; set; }

  public BuffProperty Property { get; set; }

  public BaseCharacter Caster { set { SetCaster(value); } }
  public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }

  public float GetLifeTime()
  {
    return Parameters[(int)LionIllusionDeath.Index.BuffLifeTime];
  }

  public float GetRepeatTime()
  {
    
    // The repeat interval is the parameter divided by 5, so a BuffRepeatTime of 10 gives 2.0;
    // GetLifeTime uses its slot unscaled.
    return (float)Parameters[(int)LionIllusionDeath.Index.BuffRepeatTime]/5.0f;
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

  public void Begin()
  {
    DisableAI();

    SetAction("MovePos");
    // The move is only issued if SetAction actually switched the action to MovePos.
    if ("MovePos" == Action)
    {
      GoToRandomPosition(0.0f, 0.0f);
    }
  }

  public void Repeat()
  {
    SetAction("MovePos");

    if ("MovePos" == Action)
    {
      GoToRandomPosition(0.0f, 0.0f);
    }
  }

  public void Update()
  {

  }

  public void End()
  {
    EnableAI();
  }

  public void Reset()
  {

  }
}
