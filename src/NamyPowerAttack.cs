/*
 * Implements a single-target skill that is available while a target is within Property.range. The
 * coroutine plays the first casting effect and sound, waits Property.startTime, then plays the
 * second effect and the apply sound. It then reads the caster's current target, adds
 * BellonePower_Buff to it and hits it with the DamageRatio parameter. Because the target is read
 * after the wait, whoever is targeted at that moment is the one hit. End stops any running effect.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class NamyPowerAttack : ActorScript, ISkillScript
{
    //============================================================= ==================

    public enum Index
    {
        /// <summary>
        /// Position 0 of Property.parameters; the same whole array is also handed to the buff.
        /// </summary>
        DamageRatio,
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
        PlaySound(Property.applySFX);

        // Checked after the wait, because the caster may have died or lost its target during
        // startTime; either case ends the coroutine with no buff, no hit and no apply effect.
        if (IsDead()) yield break;
        MRCharacter currenttarget = Actor.TargetCharacter;
        if (null == currenttarget) yield break;
        AddBuff(currenttarget, "BellonePower_Buff", Property.parameters);

		int damageRatio = Property.parameters[(int)Index.DamageRatio];
        HitTarget(currenttarget, damageRatio, HitReason.Normal, true);
        PlayEffectOnce(currenttarget.gameObject, Property.applyFX);
    }
}
