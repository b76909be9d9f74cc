/*
 * A skill that spawns a damaging trigger, together with that trigger. The skill is available while
 * a target is within Property.range. It faces the target, waits Property.startTime and, if the
 * caster is alive, creates Property.trigger with the skill parameters and attaches the apply
 * effect to it. The trigger lives one second against enemies and hits each visitor on entry with
 * the ratio at Parameters[0]. AnimationName is fixed to "skill" instead of being read from
 * Property.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class PenetrateShot : ActorScript, ISkillScript
{
    //============================================================= ==================

    public enum Index
    {
        DamageRatio,
    }

    //============================================================= ==================

    public Skill.Condition GetCondition()
    {
        return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
    }
    public Skill.Condition GetAICondition()
    {
        return GetCondition();
    }
    public SkillProperty Property { get; set; }
    public MRCharacter Caster { set { SetOwner(value); } }
    public int AnimationCount { get { return 1; } }
    public string AnimationName { get { return "skill"; } }
    public float Duration { get { return 0f; } }

    //============================================================= ==================

    public void Begin()
    {
    }

    //============================================================= ==================

    public void Update()
    {
    }

    //============================================================= ==================

    public void End()
    {
    }

    //============================================================= ==================

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
		// Faces the target before the wait; the trigger created after the wait is not aimed again.
		LookAtTarget();

        yield return Suspend.Do(Property.startTime);

        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);

        if (IsDead()) yield break;

        // Created only if the caster survived the wait. Property.parameters becomes the trigger's
        // Parameters, whose index 0 is the damage ratio.
        var trigger = CreateTrigger(Property.trigger, Property.parameters);
        PlayEffect(trigger.gameObject, Property.applyFX);
    }
}

//============================================================= ==================

class PenetrateShot_Trigger : ActorScript, ITriggerScript
{
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }
    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    /// <summary>
    /// One-second lifetime. IsDestroyAtMaxVisitor is false, so the visitor count does not destroy
    /// the trigger early.
    /// </summary>
    public float LifeTime { get { return 1f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0f; } }
    public float DelayTime { get { return 0f; } }

    //============================================================= ==================

    public void OnBegin() { }
    public void OnStart()
    {
    }
    public void OnUpdate() { }
    public void OnEnd() { }

    //============================================================= ==================

    public void OnEnter(GameObject visitor)
    {
        // Damage is dealt only here, on entry; RepeatTime is 0 and the leave, repeat and destroy
        // handlers are empty.
        var damageRatio = Parameters[0];
        HitTarget(visitor, damageRatio, HitReason.Normal, true);
    }
    public void OnLeave(GameObject visitor) { }
    public void OnRepeat(GameObject[] visitors) { }
    public void OnDestroy(GameObject[] visitors) { }
}
