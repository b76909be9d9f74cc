/*
 * Fires a volley of target triggers. The first goes to the actor's target, captured before the
 * casting wait. TriggerCount - 1 more follow at random enemies within Property.range, spaced
 * RepeatTime apart. The volley stops early if the caster dies or no enemy is found.
 * MagicMissile_TargetTrigger reads its damage through MagicMissile.Index.
 */
using SharedEngine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MagicMissile
  : ActorScript, ISkillScript
{
  public MagicMissile()
  {
  }
  public enum Index
  {
    TriggerCount,
    DamageRatio,
    TriggerPosition
  }

  private const float RepeatTime = 0.15f;

  public Skill.Condition GetCondition()
  {
    if (false == IsTargetInRange(Property.range))
      return Skill.Condition.NoTarget;

    return Skill.Condition.Available;
  }

  public Skill.Condition GetAICondition()
  {
    return GetCondition();
  }

  public SkillProperty Property
  {
    get;
    set;
  }

  public MRCharacter Caster { set { SetOwner(value); } }

  public int AnimationCount
  {
    get { return 1; }
  }

  public string AnimationName
  {
    get { return Property.animation; }
  }

  
  public float Duration
  {
    get { return 0.0f; }
  }

  public void Begin()
  {

  }

  public void Update()
  {

  }

  public void End()
  {
    StopEffect();
  }

  public IEnumerator<SharedEngine.Command.CoroutinePhase> Coroutine()
  {
    MRCharacter currentTarget = Actor.TargetCharacter;

    int triggerPosition = Property.parameters[(int)Index.TriggerPosition];

    Vector3 newPos = Actor.transform.position;
    newPos.y += (float)triggerPosition;


    PlayEffectOnce(Property.castingFX);
    PlaySound(Property.castingSFX);
    LookAtTarget();

    yield return SharedEngine.Command.Suspend.Do(Property.startTime);

    PlayEffectOnce(Property.castingFX2);
    PlaySound(Property.voiceSFX);

    if (IsDead())
      yield break;

    CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);

    yield return SharedEngine.Command.Suspend.Do(RepeatTime);

    int count = Property.parameters[(int)Index.TriggerCount];
    // Example: a TriggerCount of 4 gives one missile plus three from this loop, the last at
    // startTime + 0.45. A TriggerCount of 0 or 1 skips the loop, but the first missile still
    // fires.
    for (int i = 0; i < count - 1; ++i)
    {
      if (IsDead())
        yield break;

      MRCharacter target = FindRandomEnemy(Property.range);

      // A null result ends the whole volley instead of skipping one missile.
      if (null == target)
        yield break;

      CreateTargetTrigger(Property.targetTrigger, Actor, target, Property.parameters);

      yield return SharedEngine.Command.Suspend.Do(RepeatTime);
    }
  }
}
