/*
 * A shield skill. After the startup wait it adds RangeShield_Buff with the full parameter array,
 * and RangeShield_Buff reads slot 0 as its lifetime in seconds. The cast stops without the buff if
 * the actor died during Property.startTime.
 */
using Shared;
using SharedEngine.Command;
using SharedEngine.Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RangeShield : ActorScript, ISkillScript
{
    public RangeShield()
    {
    }

    public enum Index
    {
        BuffLifeTime = 0,
    };

    #region ISkillScript implementation
    public Skill.Condition GetCondition()
    {
        // The buff is only offered when a target is in range, even though it is given to the
        // caster.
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
    #endregion

    #region IScript implementation
    public IEnumerator<CoroutinePhase> Coroutine()
    {
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        yield return Suspend.Do(Property.startTime);
        if (IsDead())
            yield break;

        // This overload takes no target character, unlike the AddBuff(currentTarget, ...) call in
        // LightningStun.
        AddBuff("RangeShield_Buff", Property.parameters);
    }
    #endregion
}
