/*
 * Same flow as LightningSpear, with three differences. The strike aims at a random enemy within
 * 20, picked before the casting wait. The target trigger is created without a start position. The
 * cast ends without a strike when no enemy was found. LightningSpearM_TargetTrigger,
 * LightningSpearM_Trigger and LightningSpearM_Buff read the parameters through
 * LightningSpearM.Index.
 */
using SharedEngine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LightningSpearM
  : ActorScript, ISkillScript
{
  public LightningSpearM()
  {
  }
  /// <summary>
  /// DeBuffRatio at slot 3 is read by LightningSpearM_Buff; the trigger scripts read slots 0 to 2.
  /// </summary>
  public enum Index
  {
    DamageRatio,
    LifeTime,
    RefeatTime,
    DeBuffRatio,
  }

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

  // a SetXXX of SetOwner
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
    // The pick happens before the wait; when no enemy is in range it is null and no strike follows.
    MRCharacter currentTarget = FindRandomEnemy(20.0f, false);

    PlayEffectOnce(Property.castingFX);
    PlaySound(Property.castingSFX);
    LookAtTarget();

    yield return SharedEngine.Command.Suspend.Do(Property.startTime);

    PlayEffectOnce(Property.castingFX2);
    PlaySound(Property.voiceSFX);

    if (IsDead() || null == currentTarget)
      yield break;

    // Target lightning strike trigger and effects
    CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);
  }
}
