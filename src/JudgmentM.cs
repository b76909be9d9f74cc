/*
 * Runs the same cast sequence as Judgment, drawing enemies within 10 onto the caster and then
 * firing a short area trigger, but it adds no buff. JudgmentM_Trigger hits each entering enemy
 * with index 0 of the parameters, knocks it down and pushes it back.
 */
using SharedEngine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class JudgmentM
  :ActorScript, ISkillScript
{
  /// <summary>
  /// Same slot layout as Judgment.Index; the trigger reads DamageRatio as index 0.
  /// </summary>
  public enum Index
  {
    DamageRatio,
    BuffLifeTime,
  }
  public JudgmentM()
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

  /// <summary>
  /// Timeline: casting effects, a wait of startTime, then castingFX2 and the retarget, a 0.2 wait
  /// before applyFX, and a 0.7 wait before the trigger. The hit therefore lands startTime + 0.9
  /// after the cast starts, so a startTime of 0.5 gives 1.4.
  /// </summary>
  public IEnumerator<SharedEngine.Command.CoroutinePhase> Coroutine()
  {
    PlayEffectOnce(Property.castingFX);
    PlaySound(Property.castingSFX);

    yield return SharedEngine.Command.Suspend.Do(Property.startTime);

    PlayEffectOnce(Property.castingFX2);

    if (IsDead())
      yield break;

    MRCharacter[] enemies = FindEnemies(10.0f, TargetSort.Invalid, true, -1);
    foreach (MRCharacter enemy in enemies)
    {
      enemy.TargetCharacter = Actor;
    }

    yield return SharedEngine.Command.Suspend.Do(0.2f);

    PlayEffectOnce(Property.applyFX);

    yield return SharedEngine.Command.Suspend.Do(0.7f);

    // A caster killed during the 0.9 of waits creates no trigger.
    if (IsDead())
      yield break;

    // Bodyslam trigger and effect
    CreateTrigger(Property.trigger, Property.parameters);

    PlaySound(Property.applySFX);
  }
}

class JudgmentM_Trigger
  : ActorScript, SharedEngine.Game.ITriggerScript
{
  public GameObject OwnerObject { set { SetOwner(value); } }
  public SharedEngine.Game.Trigger Trigger { get; set; }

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
    // Short fixed life of 0.2 with RepeatTime 0, so damage comes only from OnEnter.
    get { return 0.2f; }
  }

  public int MaxVisitorCount
  {
    get { return 0; }
  }

  public SharedEngine.Game.Relation Relation
  {
    get { return SharedEngine.Game.Relation.Enemy; }
  }

  public float RepeatTime
  {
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
    int result = Parameters[0];

    HitTarget(visitor, result, HitReason.Normal, true);

    // Bodyslam effect
    PlayEffectOnce(visitor, Actor.HitEffect2);

    // Push direction (0, 0, -1), passed to CreateMoveEvent below with 7.0, 0.3 and 0.0.
    Vector3 direction = Vector3.zero;
    direction.z = -1.0f;

    // The Down action and 0.5 down time are set before the push is queued.
    SetTargetAction(visitor.gameObject, "Down");
    SetTargetDownTime(visitor, 0.5f);

    // Push back of the hit target
    CreateMoveEvent(visitor.gameObject, direction, 7.0f, 0.3f, 0.0f);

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
