/*
 * A two-trigger skill. After the wind-up it creates the skill's configured trigger and a second
 * named trigger, both carrying the same parameter array. Zhouyu_Trigger01 hits each entering enemy
 * and adds Zhouyu_Buff01, a damage-over-time buff that captures the caster's hit info once in
 * Begin and, on each repeat, rolls a fresh critical and hits its owner. Zhouyu_Buff02 raises the
 * attack ratio by the AtkRatio slot in Begin and removes the same amount in End. All three read
 * slots through Zhouyu.Index.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;
using System.Collections.Generic;

using Proto = Shared;

public class Zhouyu : ActorScript, ISkillScript
{
    /// <summary>
    /// This order is shared by the skill, both buffs and the trigger: 0 lifetime, 1 damage, 2
    /// attack ratio, 3 repeat interval.
    /// </summary>
    public enum Index { BuffLifeTime, DamageRatio, AtkRatio, RepeatTime }

    public Skill.Condition GetCondition()
    {
        if (IsTargetInRange(Property.range) == false)
            return Skill.Condition.NoTarget;

        return Skill.Condition.Available;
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

    public void Begin() { }
    public void Update() { }
    public void End() { StopEffect(); }

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        PlayEffectOnce(Property.castingFX);

        yield return Suspend.Do(Property.startTime);

        PlaySound(Property.voiceSFX);
        PlayEffectOnce(Property.castingFX2);

        // The voice and second casting effect still play if the caster dies during the wait;
        // neither trigger is created.
        if (IsDead())
            yield break;

        PlaySound(Property.castingSFX);

        CreateTrigger(Property.trigger, Property.parameters);
        // Both triggers receive the same array, so they read the same slots.
        CreateTrigger("t_cm_zhouyu_skill_02", Property.parameters);
    }
}

public class Zhouyu_Buff01 : ActorBuffScript, IBuffScript
{
    public int[] Parameters { get; set; }
    public BuffProperty Property { get; set; }

    public BaseCharacter Caster { set { SetCaster(value); } }
    public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }

    /// <summary>
    /// Filled once in Begin and reused by every Repeat call.
    /// </summary>
    public HitInfo hitInfo;

    /// <summary>
    /// The integer slot converts to float, so the lifetime is whole-numbered.
    /// </summary>
    public float GetLifeTime() { return Parameters[(int)Zhouyu.Index.BuffLifeTime]; }

    /// <summary>
    /// Integer division happens before the float conversion. For example, RepeatTime 15 gives 1,
    /// not 1.5, and any value under 10 gives 0.
    /// </summary>
    public float GetRepeatTime() { return Parameters[(int)Zhouyu.Index.RepeatTime] / 10; }

    public bool IsUpdate { get { return false; } }

    public string PropertyName { get { return string.Empty; } }

    public void Begin()
    {
        // The hit info is taken without a critical so that each tick can roll its own in Repeat.
        hitInfo = caster.GetHitInfoNoCritical();
    }

    public void Repeat()
    {
        // The tick is skipped entirely while the owner is dead.
        if (IsDead())
            return;

        // Because the same hit info object is reused for every tick, the critical is rolled again
        // and the reason is reset each time.
        hitInfo.CalcCritical();
        hitInfo.hitReason = HitReason.Normal;

        int damageRatio = Parameters[(int)Zhouyu.Index.DamageRatio];

        // The owner is hit with the stored hit info, scaled by the DamageRatio slot.
        HitSelf(hitInfo, damageRatio, true);
    }

    public void Update() { }

    public void End() { }

    public void Reset() { }
}

public class Zhouyu_Buff02 : ActorBuffScript, IBuffScript
{
    public int[] Parameters { get; set; }
    public BuffProperty Property { get; set; }

    public BaseCharacter Caster { set { SetCaster(value); } }
    public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }

    public int atkRatio;

    public float GetLifeTime() { return Parameters[(int)Zhouyu.Index.BuffLifeTime]; }

    public float GetRepeatTime() { return 0f; }

    public bool IsUpdate { get { return false; } }

    public string PropertyName { get { return string.Empty; } }

    public void Begin()
    {
        // The amount is stored in the field and added to the owner's attack ratio while the buff
        // runs.
        atkRatio = Parameters[(int)Zhouyu.Index.AtkRatio];

        base.AddAtkRatio(atkRatio);
    }


    public void Repeat() { }

    public void Update() { }

    public void End()
    {
        // The slot is re-read so that End removes exactly what Begin added; for example, AtkRatio
        // 15 gives +15 and then -15.
        atkRatio = Parameters[(int)Zhouyu.Index.AtkRatio];

        base.AddAtkRatio(-atkRatio);
    }

    public void Reset() { }
}

class Zhouyu_Trigger01 : ActorScript, ITriggerScript
{
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }

    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }

    /// <summary>
    /// The trigger lasts 1.2 seconds, so an enemy can be caught by walking in after it appears.
    /// </summary>
    public float LifeTime { get { return 1.2f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0f; } }
    public float DelayTime { get { return 0f; } }

    public void OnBegin() { }
    public void OnStart() { }
    public void OnUpdate() { }
    public void OnEnd() { }

    public void OnEnter(GameObject visitor)
    {
        int damageRatio = Parameters[(int)Zhouyu.Index.DamageRatio];

        // The direct hit is applied before the damage-over-time buff is added.
        HitTarget(visitor, damageRatio, HitReason.Normal, true);

        // Each entering enemy gets Zhouyu_Buff01 with the full parameter array, which supplies its
        // lifetime, damage and repeat slots.
        AddBuff(visitor, "Zhouyu_Buff01", Parameters);
    }

    public void OnLeave(GameObject visitor) { }
    public void OnRepeat(GameObject[] visitors) { }
    public void OnDestroy(GameObject[] visitors) { }
}
