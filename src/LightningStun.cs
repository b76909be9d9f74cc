/*
 * Stuns and damages one random enemy within a fixed radius. GetCondition checks Property.range,
 * but the coroutine searches its own radius. After the startup wait, all casting and apply effects
 * and sounds play. Only then is the actor's death or a missing target checked. If both checks
 * pass, the enemy is hit with slot 1 as the ratio and receives Stun_Buff, which gets the full
 * parameter array.
 */
using Shared;
using SharedEngine.Command;
using SharedEngine.Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LightningStun : ActorScript, ISkillScript
{
    public LightningStun()
    {
    }

    /// <summary>
    /// Unlike the other skills, the damage ratio sits in slot 1. Stun_Buff receives the whole
    /// array, so that buff reads slot 0 first.
    /// </summary>
    public enum Index
    {
        LifeTime = 0,   //持续时间
        DamageRatio = 1,   //攻击比例
    };

    #region ISkillScript implementation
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

    #region IScript implementation
    public IEnumerator<CoroutinePhase> Coroutine()
    {
        // Searches a fixed radius of 20, independent of Property.range; a null result ends the
        // cast before the hit.
        MRCharacter currentTarget = FindRandomEnemy(20f);

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        yield return Suspend.Do(Property.startTime);
        // The guard comes after these calls, so the effects and sounds play even when the actor
        // died or no enemy was found.
        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);
        PlayEffectOnce(Property.applyFX);

        PlaySound(Property.applySFX);

        if (IsDead() || currentTarget == null)
            yield break;

        int damageRatio = Property.parameters[(int)Index.DamageRatio];

        // 伤害
        HitTarget(currentTarget, damageRatio, HitReason.Skill, true);

        // buff
        AddBuff(currentTarget, "Stun_Buff", Property.parameters);
    }
    #endregion
}
