/*
 * A slowing skill that is available only when at least one friendly character is within range.
 * After the wind-up it puts Wind_Buff on each enemy within 20 units. The buff lowers attack speed
 * by the SpeedRatio slot and move speed by the MoveSpeed slot in Begin. End adds the same two
 * values back, so the pair balances as long as the parameters stay the same between the calls. Its
 * lifetime comes from slot 0.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;
using System.Collections.Generic;

using Proto = Shared;

public class Wind : ActorScript, ISkillScript
{
    /// <summary>
    /// The slot order is shared with Wind_Buff, which reads all three slots.
    /// </summary>
    public enum Index { LifeTime, SpeedRatio, MoveSpeed }

    public Skill.Condition GetCondition()
    {
        // The range check looks at friends; when none are found it reports NoTarget.
        MRCharacter[] friends = FindFriends(Property.range, TargetSort.Invalid, true);
        
        if(friends.Length > 0)
            return Skill.Condition.Available;

        return Skill.Condition.NoTarget;
    }

    public Skill.Condition GetAICondition()
    {
        return GetCondition();
    }

    public SkillProperty Property { get; set; }
    public MRCharacter Caster { set { SetOwner(value); } }

    public int AnimationCount { get { return 1; } }
    public string AnimationName { get { return "skill"; } }
    public float Duration { get { return 0f; } }

    public void Begin() { }
    public void Update() { }
    public void End() { StopEffect(); }

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        yield return Suspend.Do(Property.startTime);

        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);

        if (IsDead())
            yield break;

        // Enemies are found within a fixed 20 units; Property.range here only governs the friend
        // check.
        MRCharacter[] enemys = FindEnemies(20f, TargetSort.Invalid);

        // Each enemy gets its own buff instance carrying the full parameter array.
        foreach (MRCharacter enemy in enemys)
            AddBuff(enemy, "Wind_Buff", Property.parameters);
    }
}

public class Wind_Buff : ActorBuffScript, IBuffScript
{
    public int[] Parameters { get; set; }
    public BuffProperty Property { get; set; }

    public BaseCharacter Caster { set { SetCaster(value); } }
    public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }

    public int speedRatio;

    /// <summary>
    /// The integer slot converts to float, so the lifetime is a whole number of seconds-units.
    /// </summary>
    public float GetLifeTime() { return Parameters[(int)Wind.Index.LifeTime]; }

    public float GetRepeatTime() { return 0f; }

    public bool IsUpdate { get { return false; } }

    public string PropertyName { get { return string.Empty; } }

    public void Begin()
    {
        speedRatio = Parameters[(int)Wind.Index.SpeedRatio];
        int moveSpeed = Parameters[(int)Wind.Index.MoveSpeed];

        // The attack speed ratio is lowered and then applied straight away.
        base.AddAtkSpeedRatio(-speedRatio);
        base.ApplyAttackSpeed();

        // The move speed ratio is lowered by the MoveSpeed slot; for example, 20 gives -20.
        base.AddSpeedRatio(-moveSpeed);
    }

    public void Repeat() { }

    public void Update() { }

    public void End()
    {
        // The slots are re-read rather than relying on the field, so the restore uses exactly the
        // array values. For example, SpeedRatio 30 was -30 in Begin and is +30 here.
        speedRatio = Parameters[(int)Wind.Index.SpeedRatio];
        int moveSpeed = Parameters[(int)Wind.Index.MoveSpeed];

        base.AddAtkSpeedRatio(speedRatio);
        base.ApplyAttackSpeed();

        base.AddSpeedRatio(moveSpeed);
    }

    public void Reset() { }
}
