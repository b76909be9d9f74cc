/*
 * A stun skill that picks a random enemy within 20 units when the cast starts, waits the start
 * time, and drops a short-lived trigger at that enemy's position. The trigger lives 0.2 seconds.
 * For each enemy that enters, it plays the actor's extra hit effect if one is set, deals damage,
 * and adds Stun_Buff with the whole parameter array. Slot 0 is the buff lifetime and slot 1 is the
 * damage ratio.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;
using System.Collections.Generic;

using Proto = Shared;

public class StunAttack : ActorScript, ISkillScript
{
    public enum Index { BuffLifeTime, DamageRatio }

    public Skill.Condition GetCondition()
    {
        if (IsTargetInRange(Property.range) == false)
            return Skill.Condition.NoTarget;

        return Skill.Condition.Available;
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

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        // The enemy is chosen before the wind-up, but its position is read after the wait. The
        // trigger therefore lands where the enemy stands then, not where it stood when chosen.
        MRCharacter enemy = FindRandomEnemy(20f);

        PlayEffectOnce(Property.castingFX);

        yield return Suspend.Do(Property.startTime);

        PlaySound(Property.voiceSFX);
        PlayEffectOnce(Property.castingFX2);

        // The voice and the second casting effect still play after a death during the wait. Only
        // the impact sound, apply effect and trigger are skipped.
        if (IsDead())
            yield break;

        PlaySound(Property.castingSFX);
        PlayEffectOnce(enemy.gameObject, Property.applyFX);
        CreateTrigger(Property.trigger, enemy.transform.position, Property.parameters);
    }
}

class StunAttackTrigger : ActorScript, ITriggerScript
{
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }

    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    
    /// <summary>
    /// A 0.2-second lifetime makes the trigger a single burst at the spot rather than a lasting
    /// zone.
    /// </summary>
    public float LifeTime { get { return 0.2f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0f; } }
    public float DelayTime { get { return 0f; } }
    
    public void OnBegin() { }
    public void OnStart() { }
    public void OnUpdate() { }
    public void OnEnd() { }

    public void OnEnter(GameObject visitor)
    {
        int damageRatio = Parameters[(int)StunAttack.Index.DamageRatio];

        // The extra hit effect and hit sound play only when the actor's HitEffect2 is non-empty.
        // The damage, stun sound and buff below happen either way.
        if (Actor.HitEffect2.Length > 0)
        {
            EffectPlayer.Play(Actor.HitEffect2, visitor.transform);
            PlaySound(Actor.HitSound);
        }

        HitTarget(visitor, damageRatio, HitReason.Normal, true);

        PlaySound("sfx_stun_skill_01");

        // The buff receives the full array rather than one slot, so it sees the same parameter
        // order as this trigger.
        AddBuff(visitor.gameObject, "Stun_Buff", Parameters);
    }

    public void OnLeave(GameObject visitor) { }
    public void OnRepeat(GameObject[] visitors) { }
    public void OnDestroy(GameObject[] visitors) { }
}
