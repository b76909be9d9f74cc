/*
 * A taunt-and-reflect skill. At cast start it makes every enemy found within 15 units target the
 * caster. After the start delay, if the caster is still alive, it gives the caster a
 * StoneReflector_Buff that hits back at attackers.
 */
using System;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class StoneReflector : ActorScript, ISkillScript
{
    /// <summary>
    /// Slot 0 is the buff life time, and slot 1 is the damage ratio the buff uses for each
    /// reflected hit.
    /// </summary>
    public enum Index
    {
        BuffLIfeTime,
        DamageRatio,
    }

    public Skill.Condition GetCondition()
    {
        return Skill.Condition.Available;
    }

    public Skill.Condition GetAICondition()
    {
        return IsTargetInRange(Property.range) ?
            Skill.Condition.Available : Skill.Condition.NoTarget;
    }

    public SkillProperty Property
    {
        get;
        set;
    }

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
        get { return Property.animation; }
    }

    public float Duration
    {
        get { return 0f; }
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

        // The taunt happens before the wait, so enemies are redirected even if the caster dies
        // during the delay. The 15-unit radius is fixed and does not come from Property.range.
        MRCharacter[] enemies = FindEnemies(15f, TargetSort.Invalid, true);

        foreach (var enemy in enemies)
        {
            // Enemies that already target the actor are left alone and get no apply effect.
            if (enemy.TargetCharacter == Actor)
            {
                continue;
            }

            enemy.TargetCharacter = Actor;

            PlayEffectOnce(enemy.gameObject, Property.applyFX);
        }                

        yield return Suspend.Do(Property.startTime);

        if (IsDead() == true)
        {
            yield break;
        }

        AddBuff("StoneReflector_Buff", Property.parameters);
    }

}
