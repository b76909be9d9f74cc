/*
 * Casts a targeted strike. The current target, and a start point raised by TriggerPosition above
 * the caster, are both captured before the casting wait. A target trigger is then launched from
 * that point toward the captured target. LightningSpear_TargetTrigger and LightningSpear_Trigger
 * read the same parameters through LightningSpear.Index.
 */
using SharedEngine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LightningSpear
  : ActorScript, ISkillScript
{
  public LightningSpear()
  {
  }
  public enum Index
  {
    DamageRatio,
    LifeTime,
    RefeatTime,
    TriggerPosition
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
    // Captured before the wait, so the strike goes to whoever was targeted when the cast started,
    // even if TargetCharacter changes meanwhile.
    MRCharacter currentTarget = Actor.TargetCharacter;

    int triggerPosition = Property.parameters[(int)Index.TriggerPosition];

    // Example: a caster at y 0 with TriggerPosition 3 gives a start point at y 3; x and z stay the
    // caster's.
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

    // Target lightning strike trigger and effects
    CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, newPos, Property.parameters);
  }
}
