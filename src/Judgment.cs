/*
 * Runs a skill that draws nearby enemies onto the caster, adds Judgment_Buff (which zeroes the
 * damage of hits it observes), and then fires a short area trigger that hits and knocks down
 * enemies. Coroutine drives the sequence. Judgment_Buff reads its lifetime from the same
 * parameters through Judgment.Index. Judgment_Trigger reads its damage from index 0 of the array
 * passed to CreateTrigger.
 */
using SharedEngine;
using System.Collections.Generic;
using UnityEngine;

public class Judgment
  : ActorScript, ISkillScript
{
  public Judgment()
  {
  }
  /// <summary>
  /// Judgment_Buff reads BuffLifeTime (index 1) from the array handed to AddBuff.
  /// </summary>
  public enum Index
  {
    DamageRatio,
    BuffLifeTime,
  }

  /// <summary>
  /// Available only while the current target lies within Property.range; GetAICondition applies the
  /// same rule.
  /// </summary>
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
    PlayEffectOnce(Property.castingFX);
    PlaySound(Property.castingSFX);

    yield return SharedEngine.Command.Suspend.Do(Property.startTime);

    PlayEffectOnce(Property.castingFX2);

    if (IsDead())
      yield break;

    // Radius 10; every enemy returned has its TargetCharacter set to this actor before the buff is
    // added.
    MRCharacter[] enemies = FindEnemies(10.0f, TargetSort.Invalid, true, -1);
    foreach (MRCharacter enemy in enemies)
    {
      enemy.TargetCharacter = Actor;
    }
    AddBuff("Judgment_Buff", Property.parameters);

    yield return SharedEngine.Command.Suspend.Do(0.2f);

    PlayEffectOnce(Property.applyFX);

    yield return SharedEngine.Command.Suspend.Do(0.7f);

    // Rechecked because the caster may die during the 0.9 of waits; a dead caster creates no
    // trigger and plays no sound.
    if (IsDead())
      yield break;

    // Bodyslam trigger and effect
    CreateTrigger(Property.trigger, Property.parameters);

    PlaySound(Property.applySFX);
  }

}

class Judgment_Trigger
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

  /// <summary>
  /// Only OnEnter deals damage, since RepeatTime is 0 and OnRepeat is empty: it hits with
  /// Parameters[0], the DamageRatio slot, then forces a Down action lasting 0.5.
  /// </summary>
  public void OnEnter(GameObject visitor)
  {
    int result = Parameters[0];

    HitTarget(visitor, result, HitReason.Normal, true);

    PlayEffectOnce(visitor, Actor.HitEffect2);

    SetTargetAction(visitor.gameObject, "Down");
    SetTargetDownTime(visitor, 0.5f);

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
