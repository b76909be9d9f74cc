/*
 * Skill that raises attack speed for the caster and for the friends found within Property.range.
 * It can be used only when FindFriends returns at least one friend, and the AI uses the same test.
 * After the wait and a death check, the caster buffs itself first and then each friend found.
 * Every buff is an AttackSpeedUp_Buff that gets the same parameter array.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;

public class AttackSpeedUp : ActorScript, ISkillScript
{
    public enum Index
    {
        LifeTime = 0,
        SpeedRatio = 1,
    }

    public Skill.Condition GetCondition()
    {
        var targets = FindFriends(Property.range);
        var condition = targets.Length > 0 ? Skill.Condition.Available : Skill.Condition.NoTarget;
        return condition;
    }

    public Skill.Condition GetAICondition()
    {
        var condition = GetCondition();
        return condition;
    }

    public SkillProperty Property { get; set; }

    public MRCharacter Caster
    {
        set { SetOwner(value); }
    }

    public int AnimationCount
    {
        get { return 1; }
    }

    public string AnimationName
    {
        get { return "skill"; }
    }

    public float Duration
    {
        get { return 0; }
    }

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

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        yield return Suspend.Do(Property.startTime);
        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);
        // Ends the cast if the caster died during the wait, so no one gets the buff.
        if (IsDead())
        {
            yield break;
        }
        // The caster's own buff is added before the friend search and without any range check.
        AddBuff("AttackSpeedUp_Buff", Property.parameters);
        var friends = FindFriends(Property.range);
        foreach (var friend in friends)
        {
            AddBuff(friend, "AttackSpeedUp_Buff", Property.parameters);
        }
    }
}
