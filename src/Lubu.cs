/*
 * Turns toward the target, waits startTime, then fires three triggers in a row with the same
 * parameters. Property.trigger comes first, then t_cm_lubu_skill_02 0.3 later, then
 * t_cm_lubu_skill_03 0.3 after that.
 */
using SharedEngine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Lubu
  : ActorScript, ISkillScript
{
  public enum Index
  {
    DamageRatio,
    LifeTime,
    RefeatTime,
  }
  public Lubu()
  {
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
    LookAtTarget();

    PlayEffectOnce(Property.castingFX);
    PlaySound(Property.castingSFX);

    yield return SharedEngine.Command.Suspend.Do(Property.startTime);

    PlayEffectOnce(Property.castingFX2);
    PlaySound(Property.voiceSFX);

    // Aborts before applyFX and any trigger if the caster died during the casting wait.
    if (IsDead())
      yield break;

    // applyFX is played on the actor's own GameObject, just before the first trigger.
    PlayEffectOnce(Actor.gameObject, Property.applyFX);
    
    // Example: a startTime of 0.5 puts the three triggers at 0.5, 0.8 and 1.1 after the cast
    // begins.
    CreateTrigger(Property.trigger, Property.parameters);

    yield return SharedEngine.Command.Suspend.Do(0.3f);

    CreateTrigger("t_cm_lubu_skill_02", Property.parameters);
  

    yield return SharedEngine.Command.Suspend.Do(0.3f);

    CreateTrigger("t_cm_lubu_skill_03", Property.parameters);
  }
}
