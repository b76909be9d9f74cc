/*
 * Skill that hits the caster's current target and then heals the caster. The skill can be used
 * only while a target is within Property.range, and the AI uses the same check. Coroutine plays
 * casting effects, waits Property.startTime, and then reads two parameters, at the positions the
 * Index enum gives, to scale the hit and the heal.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;

public class AttackHeal : ActorScript, ISkillScript
{
    public enum Index
    {
        DamageRatio = 0,
        HealRatio = 1,
    }

    public Skill.Condition GetCondition()
    {
        var condition = IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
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
        // The target is stored before the wait, so the hit goes to whoever was targeted when
        // casting began, even if Actor.TargetCharacter changes during the delay.
        MRCharacter currentTarget = Actor.TargetCharacter;
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        yield return Suspend.Do(Property.startTime);
        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);
        // Ends the cast if the caster died during the wait, so neither damage nor healing is
        // applied.
        if (IsDead())
        {
            yield break;
        }
        int damageRatio = Property.parameters[(int)Index.DamageRatio];
        int healRatio = Property.parameters[(int)Index.HealRatio];
        HitTarget(currentTarget, damageRatio);
        // The heal ratio is passed with HealType.Atk and the self-heal always follows the hit.
        HealSelf(HealType.Atk, healRatio);
        PlayEffectOnce("fx_common_buff_heal_01");
    }
}
