/*
 * Skill that turns up to 15-range enemies toward the caster and then makes damage harmless for a
 * while. After the start wait and death check, each enemy found within 15 has its TargetCharacter
 * set to the caster. Half a second later the coroutine adds AthenaBless_Buff through the AddBuff
 * overload that takes no target. That buff registers a hit observer on Begin that sets damage to
 * 0, and removes it on End.
 */
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;

public class AthenaBless : ActorScript, ISkillScript
{
    public enum Index
    {
        BuffLifeTime,
    }

    public Skill.Condition GetCondition()
    {
        // A player may cast this at any time. GetAICondition below lets the AI cast it only when
        // the target is within Property.range.
        return Skill.Condition.Available;
    }

    public Skill.Condition GetAICondition()
    {
        return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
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
        PlaySound(Property.castingSFX);
        yield return SharedEngine.Command.Suspend.Do(Property.startTime);
        PlayEffectOnce(Property.castingFX2);

        if (IsDead())
            yield break;

        // Found enemies have their target switched to the caster, and each gets the applyFX
        // effect.
        var targets = FindEnemies(15, TargetSort.Distance, true);
        foreach (var item in targets) {
            item.TargetCharacter = Actor;
            PlayEffectOnce(item.gameObject, Property.applyFX);
        }

        yield return SharedEngine.Command.Suspend.Do(0.5f);
        // The buff receives the skill's own parameter array and reads only the BuffLifeTime slot.
        AddBuff("AthenaBless_Buff", Property.parameters);
    }
}

public class AthenaBless_Buff : ActorBuffScript, IBuffScript
{
    public int[] Parameters { get; set; }
    public BuffProperty Property { get; set; }

    public BaseCharacter Caster { set { SetCaster(value); } }
    public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }

    /// <summary>
    /// The lifetime is the raw stored integer, with no division by ten as the triggers use.
    /// </summary>
    public float GetLifeTime() { return Parameters[(int)AthenaBless.Index.BuffLifeTime]; }
    public float GetRepeatTime() { return 0; }

    public bool IsUpdate { get { return false; } }
    public string PropertyName { get { return string.Empty; } }

    public HitInfo hitInfo;

    public void Begin()
    {
        // The observer added here must be removed in End with the same method. Otherwise it would
        // keep zeroing damage after the buff ends.
        AddHitObserver(ObserveHitInfo);
    }

    public void Repeat() { }

    public void Update() { }

    public void End()
    {
        RemoveHitObserver(ObserveHitInfo);
    }

    public void ObserveHitInfo(ref HitInfo hitInfo)
    {
        // hitInfo is passed by ref, so setting damage to 0 changes the hit being processed. Every
        // hit reaching this observer deals nothing.
        hitInfo.damage = 0;
    }

    public void Reset() { }
}
