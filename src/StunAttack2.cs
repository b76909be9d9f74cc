/*
 * A stun skill aimed at the actor's current target. After the start time it places a 0.2-second
 * trigger at that target's position. Each enemy entering the trigger receives the optional extra
 * hit effect, damage from slot 1, a stun sound and Stun_Buff carrying the full parameter array. It
 * follows the same sequence as StunAttack except for how the enemy is chosen: this skill uses the
 * existing target instead of a random pick.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;
using System.Collections.Generic;

using Proto = Shared;

public class StunAttack2 : ActorScript, ISkillScript
{
    /// <summary>
    /// Slot 0 is the buff lifetime and slot 1 the damage ratio. The trigger below indexes through
    /// this enum.
    /// </summary>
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
        // The target reference is taken at cast start. Its position is read only after the wait,
        // when the trigger is placed.
        MRCharacter enemy = Actor.TargetCharacter;

        PlayEffectOnce(Property.castingFX);

        yield return Suspend.Do(Property.startTime);

        PlaySound(Property.voiceSFX);
        PlayEffectOnce(Property.castingFX2);

        // A death during the wait still lets the voice and the second casting effect play, but it
        // cancels the impact.
        if (IsDead())
            yield break;
        PlaySound(Property.castingSFX);
        PlayEffectOnce(enemy.gameObject, Property.applyFX);
        // The trigger is created at the target's current position and carries the full parameter
        // array to StunAttack2Trigger.
        CreateTrigger(Property.trigger, enemy.transform.position, Property.parameters);
    }
}

class StunAttack2Trigger : ActorScript, ITriggerScript
{
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }

    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }

    /// <summary>
    /// The trigger lasts only 0.2 seconds, so only enemies overlapping the spot at that moment are
    /// affected.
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
        int damageRatio = Parameters[(int)StunAttack2.Index.DamageRatio];

        // The optional hit effect and hit sound play only if the actor has HitEffect2 set.
        if (Actor.HitEffect2.Length > 0)
        {
            EffectPlayer.Play(Actor.HitEffect2, visitor.transform);
            PlaySound(Actor.HitSound);
        }

        // Damage is applied before the stun buff, so the hit registers first.
        HitTarget(visitor, damageRatio, HitReason.Normal, true);

        PlaySound("sfx_stun_skill_01");

        // The stun buff is handed the same array, so the BuffLifeTime slot travels with it.
        AddBuff(visitor.gameObject, "Stun_Buff",  Parameters);
    }

    
    public void OnLeave(GameObject visitor) { }
    public void OnRepeat(GameObject[] visitors) { }
    public void OnDestroy(GameObject[] visitors) { }
}
