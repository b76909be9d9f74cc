/*
 * After the start time wait, this skill creates its configured trigger without an explicit
 * position. Xuzhu_Trigger lives 0.2 seconds. For each enemy that enters, it plays the actor's
 * optional extra hit effect, deals damage from slot 1, plays a stun sound and adds Stun_Buff. Slot
 * 0 of the parameters is the buff lifetime, which travels to the buff inside the full array.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;
using System.Collections.Generic;

using Proto = Shared;

public class Xuzhu : ActorScript, ISkillScript
{
    /// <summary>
    /// Xuzhu_Trigger reads the damage ratio through this enum, so the order must match.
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
        PlayEffectOnce(Property.castingFX);

        yield return Suspend.Do(Property.startTime);

        PlaySound(Property.voiceSFX);
        PlayEffectOnce(Property.castingFX2);

        // The voice and second effect play before this check; a death during the wait stops only
        // the impact and the trigger.
        if (IsDead())
            yield break;

        PlaySound(Property.castingSFX);
        PlayEffectOnce(Property.applyFX);
        CreateTrigger(Property.trigger, Property.parameters);
    }
}

class Xuzhu_Trigger : ActorScript, ITriggerScript
{
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }

    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }

    /// <summary>
    /// The 0.2-second lifetime keeps the stun to a single short burst.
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
        int damageRatio = Parameters[(int)Xuzhu.Index.DamageRatio];

        // The extra hit effect and hit sound play only when HitEffect2 is non-empty. Damage and
        // the stun still apply without them.
        if (Actor.HitEffect2.Length > 0)
        {
            EffectPlayer.Play(Actor.HitEffect2, visitor.transform);
            PlaySound(Actor.HitSound);
        }

        HitTarget(visitor, damageRatio, HitReason.Normal, true);

        PlaySound("sfx_stun_skill_01");

        // The full parameter array is passed, so the buff sees BuffLifeTime in slot 0.
        AddBuff(visitor.gameObject, "Stun_Buff", Parameters  );
    }

    public void OnLeave(GameObject visitor) { }
    public void OnRepeat(GameObject[] visitors) { }
    public void OnDestroy(GameObject[] visitors) { }
}
