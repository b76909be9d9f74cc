/*
 * Calls down a staged lightning strike on a fixed spot. The coroutine records the target's
 * position at cast, waits, then creates three triggers there in sequence: Property.trigger at
 * once, a second 0.8 s later, and a third 3.0 s after that. Each trigger class reacts to enemies
 * and damages with a fixed ratio, not with Parameters. ThunderBird_Trigger01 hits 50 on entry over
 * 0.8 s, and ThunderBird_Trigger02 hits 400 on entry over 0.2 s with its own effect.
 * ThunderBird_RepeatTrigger hits 20 on entry and again in each OnRepeat round, with RepeatTime 0.2
 * and a 1.2 s life.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;


internal class ThunderBird_Trigger01 : ActorScript, ITriggerScript
{
    public ThunderBird_Trigger01()
    { 
    }

    public GameObject OwnerObject
    {
        set
        {
            SetOwner(value);
        }
    }

    public Trigger Trigger
    {
        get;
        set;
    }

    public int[] Parameters
    {
        get;
        set;
    }

    public bool IsAutoMove
    {
        get { return false; }
    }

    public bool IsDestroyAtMaxVisitor
    {
        get { return false; }
    }

    public float LifeTime
    {
        get { return 0.8f; }
    }

    public int MaxVisitorCount
    {
        get { return 0; }
    }

    public Relation Relation
    {
        get { return SharedEngine.Game.Relation.Enemy; }
    }

    public float RepeatTime
    {
        get { return 0.0f; }
    }

    public float DelayTime
    {
        get { return 0.0f; }
    }

    public void OnBegin()
    {
    }

    public void OnStart()
    {
    }

    public void OnUpdate()
    {
    }

    public void OnEnd()
    {
        StopEffect();
    }

    public void OnEnter(GameObject visitor)
    {
        // The ratio of 50 is fixed here. The hit effect and sound come from the owning actor's
        // HitEffect2 and HitSound.
        HitTarget(visitor, 50);

        PlayEffectOnce(visitor, Actor.HitEffect2);
        PlaySound(Actor.HitSound);
    }

    public void OnLeave(GameObject visitor)
    {
    }

    public void OnRepeat(GameObject[] visitors)
    {
    }

    public void OnDestroy(GameObject[] visitors)
    {
    }
}

internal class ThunderBird_Trigger02 : ActorScript, ITriggerScript
{
    public ThunderBird_Trigger02()
    {
    }

    public GameObject OwnerObject
    {
        set
        {
            SetOwner(value);
        }
    }

    public Trigger Trigger
    {
        get;
        set;
    }

    public int[] Parameters
    {
        get;
        set;
    }

    public bool IsAutoMove
    {
        get { return false; }
    }

    public bool IsDestroyAtMaxVisitor
    {
        get { return false; }
    }

    public float LifeTime
    {
        get { return 0.2f; }
    }

    public int MaxVisitorCount
    {
        get { return 0; }
    }

    public Relation Relation
    {
        get { return SharedEngine.Game.Relation.Enemy; }
    }

    public float RepeatTime
    {
        get { return 0.0f; }
    }

    public float DelayTime
    {
        get { return 0.0f; }
    }

    public void OnBegin()
    {
    }

    public void OnStart()
    {
        // The strike effect is attached to the trigger's own object at start, so it appears where
        // the trigger was placed.
        PlayEffectOnce(Trigger.gameObject, "fx_pc_wizard_thunderbird_04");
    }

    public void OnUpdate()
    {
    }

    public void OnEnd()
    {
        StopEffect();
    }

    public void OnEnter(GameObject visitor)
    {         
        // This is the heaviest hit in the skill: a fixed ratio of 400, eight times
        // ThunderBird_Trigger01's 50.
        HitTarget(visitor, 400);

        PlayEffectOnce(visitor, Actor.HitEffect2);
        PlaySound(Actor.HitSound);        
    }

    public void OnLeave(GameObject visitor)
    {
    }

    public void OnRepeat(GameObject[] visitors)
    {
    }

    public void OnDestroy(GameObject[] visitors)
    {
    }
}

internal class ThunderBird_RepeatTrigger : ActorScript, ITriggerScript
{
    public ThunderBird_RepeatTrigger()
    { 
    }

    public GameObject OwnerObject
    {
        set
        {
            SetOwner(value);
        }
    }

    public Trigger Trigger
    {
        get;
        set;
    }

    public int[] Parameters
    {
        get;
        set;
    }

    public bool IsAutoMove
    {
        get { return false; }
    }

    public bool IsDestroyAtMaxVisitor
    {
        get { return false; }
    }

    public float LifeTime
    {
        // A 1.2 s life at a 0.2 s repeat interval bounds how many repeat rounds a visitor can
        // take.
        get { return 1.2f; }
    }

    public int MaxVisitorCount
    {
        get { return 0; }
    }

    public Relation Relation
    {
        get { return SharedEngine.Game.Relation.Enemy; }
    }

    public float RepeatTime
    {
        get { return 0.2f; }
    }

    public float DelayTime
    {
        get { return 0.0f; }
    }

    public void OnBegin()
    {
    }

    public void OnStart()
    {
        PlayEffectOnce(Trigger.gameObject, "fx_pc_wizard_thunderbird_02");
    }

    public void OnUpdate()
    {
    }

    public void OnEnd()
    {        
    }

    public void OnEnter(GameObject visitor)
    {
        HitTarget(visitor, 20);

        PlayEffectOnce(visitor, Actor.HitEffect2);
        PlaySound(Actor.HitSound);
    }

    public void OnLeave(GameObject visitor)
    {
    }

    /// <summary>
    /// Each repeat round hits every current visitor again with ratio 20, skipping dead ones so they
    /// get no effect or sound. An enemy inside from the start takes the entry hit plus one hit per
    /// round.
    /// </summary>
    public void OnRepeat(GameObject[] visitors)
    {
        foreach (GameObject visitor in visitors)
        {
            MRCharacter targetActor = visitor.GetComponent<MRCharacter>();

            if(targetActor.IsDead)
            {
                continue;
            }

            HitTarget(visitor, 20);

            PlayEffectOnce(visitor, Actor.HitEffect2);
            PlaySound(Actor.HitSound);
        }             
    }

    public void OnDestroy(GameObject[] visitors)
    {        
    }
}

public class ThunderBird : ActorScript, ISkillScript
{
    public enum Index
    {
        DamageRatio,
        LifeTime,
        RefeatTime,
        DamageRepeatRatio,
    }

    public ThunderBird()
    { 
    }

    /// <summary>
    /// Both manual and AI casting require the target to be within Property.range.
    /// </summary>
    public Skill.Condition GetCondition()
    {
        return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
    }

    public Skill.Condition GetAICondition()
    {
        return GetCondition();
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
        get
        {
            return 1;
        }
    }

    public string AnimationName
    {
        get
        {
            return Property.animation;
        }
    }

    public float Duration
    {
        get
        {
            return 0.0f;
        }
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
        MRCharacter currentTarget = Actor.TargetCharacter;
        // The position is copied once, so all three triggers land where the target stood at cast,
        // even if it moves away.
        Vector3 position = currentTarget.transform.position;
          
        LookAtTarget();

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        yield return Suspend.Do(Property.startTime);

        // castingFX2 plays before the death check, so it appears even when the caster died during
        // the wind-up. The triggers do not.
        PlayEffectOnce(Property.castingFX2);

        if (IsDead())
        {
            yield break;
        }

        MRUtil.ShakeCamera("strong");

        CreateTrigger(Property.trigger, position, Property.parameters);

        // The pauses put the second trigger 0.8 s after the first, and the third 3.8 s after the
        // first.
        yield return Suspend.Do(0.8f);

        CreateTrigger("t_pc_wizard_thunderbird_02", position, Property.parameters);

        // No IsDead() check follows either pause, so the second and third triggers are still
        // created if the caster dies after the first.
        yield return Suspend.Do(3.0f);

        MRUtil.ShakeCamera("strong");

        CreateTrigger("t_pc_wizard_thunderbird_03", position, Property.parameters);
    }
}
