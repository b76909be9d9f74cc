/*
 * Marking skill that picks a Character within 30 units as the actor's target. After the wind-up it
 * adds DeathMark_Buff with the skill's parameters, whose first entry is the buff's lifetime. The
 * buff repeats the search and draws the mark on the chosen target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

public class DeathMark : ActorScript, ISkillScript
{
    public enum Index
    {
        LifeTime,
    };

    //타겟이 30미터 내에 존재
    public Skill.Condition GetCondition()
    {
        MRCharacter[] enemies = FindEnemies(30f, TargetSort.Distance, true);

        // Each Character found overwrites TargetCharacter, leaving the last one in the array's
        // order. The test below reads TargetCharacter itself, so a target already set before this
        // search also makes the skill available.
        foreach (MRCharacter each in enemies)
        {
            if (each is Character)
            {
                this.Actor.TargetCharacter = each;
            }
        }

        if (null != this.Actor.TargetCharacter)
        {
            return Skill.Condition.Available;
        }

        return Skill.Condition.NoTarget;
    }

    public Skill.Condition GetAICondition()
    {
        return GetCondition();
    }

    #region ISkillScript implementation

    public SkillProperty Property { get; set; }

    public MRCharacter Caster { set { SetOwner(value); } }

    public int AnimationCount { get { return 1; } }

    public string AnimationName { get { return Property.animation; } }

    public float Duration { get { return 0f; } }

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

    #endregion

    #region IEnumarator<CoroutinePhase> Implementation
    public IEnumerator<CoroutinePhase> Coroutine()
    {
        PlayEffectOnce(Property.castingFX);
        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.castingSFX);

        LookAtTarget();

        yield return Suspend.Do(Property.startTime);

        // The apply effect plays before the death check, so it shows even when the buff is then
        // skipped.
        PlayEffectOnce(Property.applyFX);

        if (true == IsDead())
        {
            yield break;
        }

		AddBuff("DeathMark_Buff", Property.parameters);

        yield break;
    }
    #endregion
}
