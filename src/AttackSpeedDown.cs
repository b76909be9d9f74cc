/*
 * Skill that slows the attack speed of every enemy found within Property.range. Whether it can be
 * used depends only on the current target being in range, not on how many enemies are nearby.
 * After the wait and a death check, each enemy gets an AttackSpeedDown_Buff. The parameter layout
 * follows the Index enum: lifetime at 0, speed ratio at 1.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;

public class AttackSpeedDown : ActorScript, ISkillScript
{
    public enum Index
    {
        LifeTime = 0,
        SpeedRatio = 1,
    }

    public Skill.Condition GetCondition()
    {
        var condition = IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
        return condition;
    }

    public Skill.Condition GetAICondition()
    {
        var condition = GetCondition();
        return condition;
    }

    public SkillProperty Property { get; set; }

    public MRCharacter Caster
    {
        set { SetOwner(value); }
    }

    public int AnimationCount
    {
        get { return 1; }
    }

    public string AnimationName
    {
        get { return "skill"; }
    }

    public float Duration
    {
        get { return 0; }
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

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        yield return Suspend.Do(Property.startTime);
        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);
        // Ends the cast if the caster died during the wait, so no enemy is slowed.
        if (IsDead())
        {
            yield break;
        }
        var enemies = FindEnemies(Property.range);
        foreach (var enemy in enemies)
        {
            // The whole parameter array is passed on, and the buff reads the lifetime from slot 0
            // and the ratio from slot 1 itself.
            AddBuff(enemy, "AttackSpeedDown_Buff", Property.parameters);
        }
    }
}
