/*
 * A self-heal skill that is offered only while the actor is badly hurt. When the actor has enough
 * HP the condition reports NoSituation. The coroutine plays both casting effects and the casting
 * sound, then waits Property.startTime. It applies the heal only if the actor survived that wait,
 * then plays the apply sound and holds for one more second.
 */
using Shared;
using SharedEngine.Command;
using SharedEngine.Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class HideHeal : ActorScript, ISkillScript
{
    public HideHeal() { }

    public enum Index
    {
        DamageRatio = 0,
    };

    #region ISkillScript implementation
    public Skill.Condition GetCondition()
    {
        // The comparison is strict. With MaxHP 1000 the threshold is 200, so HP 199 qualifies and
        // HP 200 does not.
        if (Actor.Status.HP < Actor.Status.MaxHP * 0.2f)
            return Skill.Condition.Available;

        // NoSituation is returned whenever the skill should not start.
        return Skill.Condition.NoSituation;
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
        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.castingSFX);

        yield return Suspend.Do(Property.startTime);

        // The actor can die during the startup wait; stopping here skips both the heal and the
        // apply sound.
        if (IsDead())
            yield break;

        // Slot 0 is passed to HealSelf together with HealType.MaxHP. How that number turns into HP
        // is decided inside HealSelf.
        int damageRatio = Property.parameters[(int)Index.DamageRatio];
        HealSelf(HealType.MaxHP, damageRatio);

        PlaySound(Property.applySFX);

        yield return Suspend.Do(1f);
    }
    #endregion
}
