/*
 * AphroditeBless slows enemy attack speed. After the start wait and death check, the coroutine
 * finds enemies within 15 sorted by HP. It waits 0.7 seconds and then adds AphroditeBless_Buff to
 * each with the skill's parameter array. The buff lowers the subject's attack speed ratio by
 * SpeedRatio and calls ApplyAttackSpeed on Begin. On End it adds the ratio back and calls
 * ApplyAttackSpeed again.
 */
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;

public class AphroditeBless : ActorScript, ISkillScript
{
    /// <summary>
    /// Parameter layout shared with AphroditeBless_Buff: 0 is lifetime and 1 is the attack speed
    /// ratio.
    /// </summary>
    public enum Index
    {
        LifeTime,
        SpeedRatio,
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
        PlayEffectOnce(Property.castingFX);
        yield return SharedEngine.Command.Suspend.Do(Property.startTime);
        PlaySound(Property.voiceSFX);
        PlayEffectOnce(Property.castingFX2);

        if (IsDead())
            yield break;

        PlaySound(Property.castingSFX);
        PlayEffectOnce(Property.applyFX);
        // Targets are fixed before the 0.7-second wait. An enemy coming into range during the wait
        // is not buffed, and one already found still is.
        var targets = FindEnemies(15, TargetSort.HP, true);

        yield return SharedEngine.Command.Suspend.Do(0.7f);
        foreach (var target in targets) {
            AddBuff(target, "AphroditeBless_Buff", Property.parameters);
        }
    }
}

public class AphroditeBless_Buff : ActorBuffScript, IBuffScript
{
    public int[] Parameters { get; set; }
    public BuffProperty Property { get; set; }

    public BaseCharacter Caster { set { SetCaster(value); } }
    public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }

    /// <summary>
    /// The lifetime is the raw stored integer, not divided by ten.
    /// </summary>
    public float GetLifeTime() { return Parameters[(int)AphroditeBless.Index.LifeTime]; }
    public float GetRepeatTime() { return 0; }

    public int speedRatio;
    public bool IsUpdate { get { return false; } }
    public string PropertyName { get { return string.Empty; } }

    public void Begin()
    {
        // For example, SpeedRatio 30 gives AddAtkSpeedRatio(-30) here and AddAtkSpeedRatio(30) in
        // End.
        var ratio = Parameters[(int)AphroditeBless.Index.SpeedRatio];
        AddAtkSpeedRatio(-ratio);
        // ApplyAttackSpeed follows the ratio change in both Begin and End, keeping the two steps
        // symmetric.
        ApplyAttackSpeed();
    }

    public void Repeat() { }

    public void Update() { }

    public void End()
    {
        // The value is re-read from Parameters, so the restore matches Begin only if the array is
        // unchanged.
        var ratio = Parameters[(int)AphroditeBless.Index.SpeedRatio];
        AddAtkSpeedRatio(ratio);
        ApplyAttackSpeed();
    }

    public void Reset() { }
}
