/*
 * A ground skill that waits a fixed 0.7 seconds and then spawns a line of five damage triggers
 * ahead of the caster, one every half second. Each trigger gets the whole parameter array, takes
 * its lifetime from the TriggerLifeTime slot, and hits each enemy that enters it using the
 * DamageRatio slot. The caster's position and facing are read once after the wind-up, so moving or
 * turning during the sequence does not bend the line.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;
using System;
using System.Collections.Generic;

using Proto = Shared;

public class StoneBump : ActorScript, ISkillScript
{
    public enum Index { DamageRatio, TriggerLifeTime }

    /// <summary>
    /// Holds the fixed wind-up time, which this skill uses in place of Property.startTime.
    /// </summary>
    class Const
    {
        public const float StartTime = 0.7f;
    }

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
    public string AnimationName { get { return "firecolumn"; } }
    public float Duration { get { return 0f; } }

    public void Begin() { }
    public void Update() { }
    public void End() { StopEffect(); }
  
    public IEnumerator<CoroutinePhase> Coroutine()
    {
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        LookAtTarget();

        yield return Suspend.Do(Const.StartTime);

        // Death is checked only here, before the loop starts. Triggers still spawn on schedule if
        // the caster dies partway through the line.
        if (IsDead())
            yield break;

        Vector3 casterFoward = Actor.transform.forward;
        Vector3 casterPos = Actor.transform.position;

        for (int i = 0; i < 5; ++i)
        {
            // Each trigger is 5 units further along the captured facing. With i = 0 it sits at the
            // caster, and with i = 4 it is 20 units ahead.
            Vector3 skillPos = (casterPos + (casterFoward * 5f * i));
            
            CreateTrigger("t_skill_stonebump_01", skillPos, Property.parameters);

            // Because the pause is inside the loop, the fifth trigger appears 2 seconds after the
            // first.
            yield return Suspend.Do(0.5f);
        }
    }
}

class StoneBump_Trigger : ActorScript, ITriggerScript
{
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }

    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return true; } }

    /// <summary>
    /// The integer slot converts to float, so lifetimes are whole numbers; for example, 3 gives
    /// 3.0.
    /// </summary>
    public float LifeTime { get { return Parameters[(int)StoneBump.Index.TriggerLifeTime]; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0f; } }
    public float DelayTime { get { return 0f; } }

    public void OnBegin()
    {
        PlayEffect(Trigger.gameObject, "fx_pc_assassin_posionpouch_01");
    }

    public void OnStart() { }
    public void OnUpdate() { }
    public void OnEnd() { StopEffect(); }

    public void OnEnter(GameObject visitor)
    {
        // The slot comes from StoneBump.Index, so the skill and this trigger must agree on
        // parameter order.
        int damageRatio = Parameters[(int)StoneBump.Index.DamageRatio];

        HitTarget(visitor, damageRatio, HitReason.Normal, true);
    }

    public void OnLeave(GameObject visitor) { }
    public void OnRepeat(GameObject[] visitors) { }
    public void OnDestroy(GameObject[] visitors) { }
}
