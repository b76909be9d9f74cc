/*
 * Skill that raises attack for the caster and for friends within Property.range. The Index enum
 * sets the parameter layout: lifetime, attack ratio, and a total target count. The caster always
 * buffs itself and then passes count minus one to FindFriends as its last argument, so the caster
 * counts toward the total. Whether the skill can be used depends on FindFriends with false as the
 * flag, while the cast passes true.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;

public class AttackUp : ActorScript, ISkillScript
{
    public enum Index
    {
        LifeTime = 0,
        AtkRatio = 1,
        TargetCount = 2,
    }

    public Skill.Condition GetCondition()
    {
        var targets = FindFriends(Property.range, TargetSort.Invalid, false);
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
        // The animation name comes from the skill data, not from a fixed "skill".
        get { return Property.animation; }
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
        // The target count is read before the wait. For example, a TargetCount of 3 passes 2 to
        // the friend search below.
        int tragetCount = Property.parameters[(int)Index.TargetCount];
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        yield return Suspend.Do(Property.startTime);
        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);
        // Ends the cast if the caster died during the wait, so no buff is handed out.
        if (IsDead())
        {
            yield break;
        }
        AddBuff("AttackUp_Buff", Property.parameters);
        var friends = FindFriends(Property.range, TargetSort.Invalid, true, tragetCount - 1);
        foreach (var friend in friends)
        {
            AddBuff(friend, "AttackUp_Buff", Property.parameters);
        }
    }
}
