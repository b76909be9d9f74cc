/*
 * Direct heal plus a heal-over-time buff. The skill is available while any ally in Property.range
 * is below full HP. The coroutine takes the first ally from an HP-sorted search made before the
 * wait. After Property.startTime it heals that ally with AtkRatio, plays the apply effect and adds
 * Recovery_Buff with the same parameters. The buff builds one heal from the caster's status with
 * BuffDamageRatio in Begin and applies it on each repeat, lasting Parameters[1] seconds and
 * repeating every Parameters[2].
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class Recovery : ActorScript, ISkillScript
{
    //============================================================= ==================

    public enum Index
    {
        AtkRatio,
        LifeTime,
        RepeatTime,
        BuffDamageRatio,
    }

    //============================================================= ==================

    public Skill.Condition GetCondition()
    {
        MRCharacter[] friends = FindFriends(Property.range, TargetSort.HP);

        foreach (MRCharacter friend in friends)
        {
            // Any missing HP counts; for example, 999 of 1000 qualifies, whereas PotionHeal
            // requires HP below 90%.
            if (friend.Status.HP < friend.Status.MaxHP)
                return Skill.Condition.Available;
        }
        return Skill.Condition.NoTarget;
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
        MRCharacter[] friends = FindFriends(Property.range, TargetSort.HP);
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        yield return Suspend.Do(Property.startTime);

        PlaySound(Property.voiceSFX);
        PlayEffectOnce(Property.castingFX2);

        // If the chosen ally or the caster died during the wait, nothing happens, not even the
        // buff.
        if (friends[0].IsDead || IsDead()) yield break;
        int atkRatio = Property.parameters[(int)Index.AtkRatio];
        HealTarget(friends[0], HealType.Atk, atkRatio);
        PlayEffectOnce(friends[0].gameObject, Property.applyFX);
        AddBuff(friends[0], "Recovery_Buff", Property.parameters);
    }
}

public class Recovery_Buff : ActorBuffScript, IBuffScript
{
    /// <summary>
    /// Built once in Begin, so every tick applies this same stored heal info rather than
    /// recomputing it.
    /// </summary>
    public HealInfo healInfo;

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
        // Uses Recovery.Index for index 3, while lifetime and repeat read raw indices 1 and 2;
        // both follow the same Index order.
        var buffDamageRatio = Parameters[(int)Recovery.Index.BuffDamageRatio];
        healInfo = caster.Status.GetHealInfo(HealType.Atk, buffDamageRatio);
        // The caster is recorded as healer on the stored info that every Repeat reuses.
        healInfo.healer = caster;
    }

    //============================================================= ==================

    public void Repeat()
    {
        if (IsDead()) return;

        // Ticks are skipped while IsDead is true; Repeat itself does not end the buff.
        HealTarget(Actor, healInfo);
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
