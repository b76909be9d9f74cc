/*
 * Damage-over-time projectile skill in three parts. PoisonShot records the current target, and a
 * launch point 6 units above the caster, before the wait. After Property.startTime it creates a
 * target trigger from that point toward the recorded target. PoisonShot_TargetTrigger hits the
 * target on arrival with Parameters[0] and adds PoisonShot_Buff with the same array. The buff then
 * hits periodically with Parameters[3], lasting Parameters[1] seconds and repeating every
 * Parameters[2], which matches the Index order DamageRatio, LifeTime, RepeatTime, BuffDamageRatio.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class PoisonShot : ActorScript, ISkillScript
{
    //============================================================= ==================

    public enum Index
    {
        /// <summary>
        /// Order matters: the trigger and buff read these positions by raw number, 0 through 3, not
        /// through this enum.
        /// </summary>
        DamageRatio,
        LifeTime,
        RepeatTime,
        BuffDamageRatio,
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
        // Target and launch point are captured before the wait. The projectile therefore heads for
        // the character targeted at cast start even if the caster's target changes. Because
        // Vector3 is a value type, the launch point does not follow the caster during the wait.
        MRCharacter currentTarget = Actor.TargetCharacter;

        Vector3 newPos = Actor.transform.position;
        // For example, a caster at y = 0 launches from y = 6.
        newPos.y += 6f;

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
		LookAtTarget();

        yield return Suspend.Do(Property.startTime);

        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);

        if (IsDead()) yield break;

        // The trigger receives the full parameter array, so the buff it adds later sees the same
        // four values.
        CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, newPos, Property.parameters);
    }
}

public class PoisonShot_Buff : ActorBuffScript, IBuffScript
{
    /// <summary>
    /// Set once in Begin; each Repeat overwrites the critical result and the hit reason on this
    /// stored value before hitting.
    /// </summary>
    public HitInfo hitInfo;

    public int[] Parameters { get; set; }
    public BuffProperty Property { get; set; }
    public BaseCharacter Caster { set { SetCaster(value); } }
    public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }

    public float GetLifeTime() { return Parameters[1]; }
    public float GetRepeatTime() { return Parameters[2]; }
    public bool IsUpdate { get { return false; } }
    public string PropertyName { get { return string.Empty; } }

    //============================================================= ==================

    public void Begin()
    {
        hitInfo = caster.GetHitInfoNoCritical();
    }

    //============================================================= ==================

    public void Repeat()
    {
        if (IsDead()) return;

        hitInfo.CalcCritical();
        hitInfo.hitReason = HitReason.Normal;
		// Index 3 is BuffDamageRatio in PoisonShot.Index.
		int damageRatio = Parameters[3];
        HitSelf(hitInfo, damageRatio, true);
    }

    //============================================================= ==================

    public void Update()
    {
    }

    //============================================================= ==================

    public void End()
    {
    }

    //============================================================= ==================

    public void Reset()
    {
    }
}

public class PoisonShot_TargetTrigger : TargetTriggerScript, ITargetTriggerScript
{
    //============================================================= ==================

    public int[] Parameters { get; set; }
    public TargetTrigger TargetTrigger { get; set; }

    public GameObject OwnerObject { set { SetOwner(value); } }
    public GameObject TargetObject { set { SetTarget(value); } }

    //============================================================= ==================

    public void OnBegin()
    {
        PlayEffectOnce(HitEffect1);
    }

    //============================================================= ==================

    public void OnEnd()
    {
    }

    //============================================================= ==================

    public void OnUpdate()
    {
    }

    //============================================================= ==================

    public void OnDoneMove()
    {
        // With no target on arrival there is no hit effect, no damage, no sound and no buff.
        if (null == Target) return;

		int damageRatio = Parameters[0];
        PlayEffectOnce(Target.gameObject, HitEffect2);
        HitTarget(Target, damageRatio, HitReason.Normal, true);
        PlaySound(HitSound);
		// Added after the initial hit, with the same array, so the buff's lifetime, interval and
		// tick ratio come from indices 1 to 3.
		AddBuff(Target, "PoisonShot_Buff", Parameters);
    }
}
