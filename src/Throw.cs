/*
 * A thrown attack. After a fixed 0.3-second delay it plays the casting effect on the current
 * target and turns the caster toward it. It then waits the start time and creates a trigger with
 * the apply effect attached. The trigger lasts 1.5 seconds and hits each enemy that enters it
 * using the DamageRatio parameter. The trigger appears 0.3 plus startTime seconds after the cast
 * begins; for example, 0.3 + 0.5 = 0.8 seconds.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;
using System.Collections.Generic;

using Proto = Shared;

public class Throw : ActorScript, ISkillScript
{
    public enum Index { DamageRatio }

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
    public string AnimationName { get { return "throw"; } }
    public float Duration { get { return 0f; } }

    public void Begin() { }
    public void Update() { }
    public void End() { StopEffect(); }

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        // The target's object is captured at the start, so the casting effect plays on it even if
        // the actor changes target during the first delay.
        GameObject target = Actor.TargetCharacter.gameObject;

        yield return Suspend.Do(0.3f);

        PlayEffectOnce(target, Property.castingFX);
        PlaySound(Property.castingSFX);

        // The caster turns toward the target only after the casting effect has started.
        LookAtTarget();

        yield return Suspend.Do(Property.startTime);

        if (IsDead())
            yield break;

        Trigger trigger = CreateTrigger(Property.trigger, Property.parameters);
        // The apply effect is attached to the returned trigger's object, so it plays wherever that
        // trigger is.
        PlayEffect(trigger.gameObject, Property.applyFX);
    }
}

class Throw_Trigger : ActorScript, ITriggerScript
{
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }

    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }

    /// <summary>
    /// At 1.5 seconds, this trigger lives much longer than the 0.2-second stun triggers.
    /// </summary>
    public float LifeTime { get { return 1.5f; } }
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
    // DamageRatio is slot 0, the only parameter this trigger reads.
    int damageRatio = Parameters[(int)Throw.Index.DamageRatio];

    HitTarget(visitor, damageRatio, HitReason.Normal, true);
}

    public void OnLeave(GameObject visitor) { }
    public void OnRepeat(GameObject[] visitors) { }
    public void OnDestroy(GameObject[] visitors) { }
}
