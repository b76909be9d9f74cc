/*
 * A buff skill: after its start delay, if the caster is alive, it adds a SpiritRappingM_Buff that
 * carries the skill's parameters.
 */
using System;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;

public class SpiritRappingM : ActorScript, ISkillScript
{
    /// <summary>
    /// Slot 0 is the life time, slot 1 the attack speed ratio and slot 2 the critical. Both
    /// SpiritRapping buffs read these slots through this enum.
    /// </summary>
    public enum Index
    {
        LifeTime,
        AtkSpeed,
        Critical,
    }

    public Skill.Condition GetCondition()
    {
        return Skill.Condition.Available;
    }

    public Skill.Condition GetAICondition()
    {
        // The player can cast at any time, while the AI casts only when a target is within range.
        return IsTargetInRange(Property.range) ?
            Skill.Condition.Available : Skill.Condition.NoTarget;
    }

    public SkillProperty Property
    {
        get;
        set;
    }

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
        get { return Property.animation; }
    }

    public float Duration
    {
        get { return 0f; }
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

        if (IsDead() == true)
        {
            yield break;
        }

        // This overload takes no target character, unlike the friend-targeted AddBuff calls in the
        // other skills.
        AddBuff("SpiritRappingM_Buff", Property.parameters);
    }

}
