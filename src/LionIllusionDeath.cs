/*
 * Hits enemies found within 10 and puts LionIllusionDeath_Buff on each; that buff takes over their
 * movement for its lifetime. The damage, target count and buff timing all come from one parameters
 * array. That array is passed whole to the buff so it can read its slots through
 * LionIllusionDeath.Index.
 */
using SharedEngine;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LionIllusionDeath
  : ActorScript, ISkillScript
{

  public enum Index
  {
    DamageRatio,
    TargetCount,
    BuffLifeTime,
    BuffRepeatTime
  }

  public LionIllusionDeath()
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
    PlayEffectOnce(Property.castingFX);
    PlaySound(Property.castingSFX);

    yield return SharedEngine.Command.Suspend.Do(Property.startTime);
    // The death check comes right after the wait, before castingFX2 and the voice play.
    if (IsDead())
      yield break;

    PlayEffectOnce(Property.castingFX2);

    PlaySound(Property.voiceSFX);

    int targetCount = Property.parameters[(int)Index.TargetCount];
    int damageRatio = Property.parameters[(int)Index.DamageRatio];

    // Radius 10, with targetCount as the last argument; every returned enemy is hit with
    // damageRatio and then given the buff.
    MRCharacter[] enemies = FindEnemiesExceptCharacter(10.0f, true, targetCount);
    foreach (MRCharacter enemy in enemies)
    {
      HitTarget(enemy, damageRatio, HitReason.Normal, true);
      AddBuff(enemy, "LionIllusionDeath_Buff", Property.parameters);
    }
  }
}
