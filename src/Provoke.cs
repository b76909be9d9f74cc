/*
 * Taunt skill. After the casting effects and Property.startTime, it finds enemies within a fixed
 * radius of 15. It sets each enemy's TargetCharacter to the caster and marks each one with an
 * exclamation effect. It deals no damage, and no Index entry is read. Availability uses
 * Property.range, which is separate from the 15-unit search radius.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class Provoke : ActorScript, ISkillScript
{
    //============================================================= ==================

    public enum Index
    {
        DamageRatio,
        BuffLifeTime,
    }

    //============================================================= ==================

    public Skill.Condition GetCondition()
    {
        return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
    }
    public Skill.Condition GetAICondition()
    {
        return GetCondition();
    }
    public SkillProperty Property { get; set; }
    public MRCharacter Caster { set { SetOwner(value); } }
    public int AnimationCount { get { return 1; } }
    public string AnimationName { get { return Property.animation; } }
    public float Duration { get { return 0f; } }

    //============================================================= ==================

    public void Begin()
    {
    }

    //============================================================= ==================

    public void Update()
    {
    }

    //============================================================= ==================

    public void End()
    {
        StopEffect();
    }

    //============================================================= ==================

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        yield return Suspend.Do(Property.startTime);

        PlayEffectOnce(Property.castingFX2);
        if (IsDead()) yield break;
        // The radius 15 is fixed here instead of coming from Property; the remaining arguments are
        // passed as given.
        MRCharacter[] enemies = FindEnemies(15f, TargetSort.Invalid, true, -1);

        foreach (MRCharacter enemy in enemies)
        {
            // Assigning the caster replaces whatever target each enemy had.
            enemy.TargetCharacter = Actor;
            PlayEffectOnce(enemy.gameObject, "fx_ui_exclamation_01");
        }
    }
}
