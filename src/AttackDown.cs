/*
 * Debuff skills aimed at enemies. AttackDown hits the current target with the AtkRatio value, puts
 * it into the Down action and sets its down time. AttackPowerDown finds enemies within 10 sorted
 * by HP and applies AttackPowerDown_Buff to each. That buff subtracts AtkRatio from the subject's
 * attack ratio on Begin and adds it back on End, so the change lasts only for the buff's lifetime.
 */
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;

public class AttackDown : ActorScript, ISkillScript
{
    /// <summary>
    /// Slot order within Property.parameters for AttackDown: DownTime is read from slot 0 and
    /// AtkRatio from slot 1.
    /// </summary>
    public enum Index
    {
        DownTime,
        AtkRatio,
    }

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

    /// <summary>
    /// The clip name is fixed here rather than read from Property.animation as the other skills do.
    /// </summary>
    public string AnimationName { get { return "skill"; } }

    public float Duration { get { return 0; } }

    public void Begin() { }

    public void Update() { }

    public void End() { StopEffect(); }

    public IEnumerator<SharedEngine.Command.CoroutinePhase> Coroutine()
    {
        // The target is taken before the wait, so the hit, Down action and effect at the end all
        // go to the enemy targeted at cast start.
        var currentTarget = Actor.TargetCharacter;
        PlayEffectOnce(Property.castingFX);
        PlayEffectOnce(Property.applyFX);
        // The hit ratio is read before the wait and reused after it.
        var p1 = Property.parameters[(int)Index.AtkRatio];
        yield return SharedEngine.Command.Suspend.Do(Property.startTime);
        PlaySound(Property.voiceSFX);
        PlayEffectOnce(Property.castingFX2);

        // If IsDead() is true after the wait, no hit, Down action or effect is applied.
        if (IsDead())
            yield break;

        PlaySound(Property.castingSFX);
        HitTarget(currentTarget, p1, HitReason.Skill);
        // The Down action is set after the hit, and the down time comes from the DownTime table value.
        SetTargetAction(currentTarget, "Down");
        SetTargetDownTime(currentTarget, Property.parameters[(int)Index.DownTime]);
        // This uses PlayEffect rather than PlayEffectOnce. End calls StopEffect when the skill
        // script ends.
        PlayEffect(currentTarget.gameObject, Property.applyFX);
    }
}

/// <summary>
/// Parameter layout for AttackPowerDown, also read by AttackPowerDown_Buff: 0 is lifetime, 1 is
/// attack ratio and 2 is target count.
/// </summary>
public class AttackPowerDown : ActorScript, ISkillScript
{
    public enum Index
    {
        LifeTime,
        AtkRatio,
        TargetCount,
    }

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

    public void Begin() { }

    public void Update() { }

    public void End() { StopEffect(); }

    public IEnumerator<SharedEngine.Command.CoroutinePhase> Coroutine()
    {
        // The target count is read up front and passed to FindEnemies as its fourth argument after
        // the wait.
        int tragetCount = Property.parameters[(int)Index.TargetCount];
        
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        yield return SharedEngine.Command.Suspend.Do(Property.startTime);
        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);

        if (IsDead())
            yield break;

        // Enemies are gathered only after the death check and sorted by HP. Each one receives the
        // buff with the full parameter array.
        var targets = FindEnemies(10f, TargetSort.HP, true, tragetCount);
        foreach (var item in targets) 
            AddBuff(item, "AttackPowerDown_Buff", Property.parameters);
    }
}

public class AttackPowerDown_Buff : ActorBuffScript, IBuffScript
{
    public int[] Parameters { get; set; }
    public BuffProperty Property { get; set; }

    public BaseCharacter Caster { set { SetCaster(value); } }
    public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }

    /// <summary>
    /// The lifetime is the raw stored integer, with no tenths scaling.
    /// </summary>
    public float GetLifeTime() { return Parameters[(int)AttackPowerDown.Index.LifeTime]; }
    public float GetRepeatTime() { return 0f; }

    public int atkRatio;
    public bool IsUpdate { get { return false; } }
    public string PropertyName { get { return string.Empty; } }

    public void Begin()
    {
        // Begin and End use the same slot with opposite signs. For example, AtkRatio 20 gives
        // AddAtkRatio(-20) on Begin and AddAtkRatio(20) on End, for a net change of 0.
        var ratio = Parameters[(int)AttackPowerDown.Index.AtkRatio];
        AddAtkRatio(-ratio);
    }

    public void Repeat() { }

    public void Update() { }

    public void End()
    {
        // The ratio is read again from Parameters rather than stored, so restoring correctly
        // depends on the array being unchanged between Begin and End.
        var ratio = Parameters[(int)AttackPowerDown.Index.AtkRatio];
        AddAtkRatio(ratio);
    }

    public void Reset() { }
}
