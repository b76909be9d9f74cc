/*
 * Places a healing turret: StickyTurret creates a time trigger after the wind-up,
 * StickyTurret_TimeTrigger drives it, and StickyTurret_TargetTrigger applies each heal. On every
 * repeat the turret scans friends and, in TargetSort.HP order, picks the first one that is within
 * 15 units of the turret and below max HP. It then launches a target trigger at that friend from
 * the turret's position. Between repeats, OnUpdate turns the turret to face the last friend it
 * picked. All three classes share Property.parameters, read through StickyTurret.Index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;


internal class StickyTurret_TimeTrigger : ActorScript, ITimeTriggerScript
{
    private const float DelayTime = 0.1f;

    private MRCharacter[] m_targets;

    /// <summary>
    /// This is the last friend picked by OnRepeat. It stays set after the heal, so the turret keeps
    /// facing it until another friend is picked.
    /// </summary>
    private MRCharacter m_target;

    private float m_elapsedTime = 0.0f;

    private float m_rotationTime = 0.3f;

    /// <summary>
    /// Starts at DelayTime and is reset to it on every shot, so rotation begins 0.1 s after each
    /// pick.
    /// </summary>
    private float m_delayTime = 0.1f;

    public StickyTurret_TimeTrigger()
    { 
    }
    
    public GameObject OwnerObject
    {
        set { SetOwner(value); }
    }

    public TimeTrigger TimeTrigger
    {
        get;
        set;
    }

    public int[] Parameters
    {
        get;
        set;
    }

    /// <summary>
    /// The fire interval follows the caster's current attack speed: AtkSpeed 0.5 gives a repeat
    /// every 1.0 s.
    /// </summary>
    public float RepeatTime
    {
        get
        {
            return Actor.Status.AtkSpeed * 2.0f;
        }
    }

    public float LifeTime
    {
        get
        {
            return Parameters[(int)StickyTurret.Index.TriggerLifeTime];
        }
    }     
    
    public void OnBegin()
    {
    }

    public void OnRepeat()
    {
        m_targets = FindFriends(100.0f, TargetSort.HP, false);

        foreach(MRCharacter target in m_targets)
        {
            // Range is measured from the turret, not from the caster. The 100-unit search only
            // gathers candidates.
            float distance = Vector3.Distance(TimeTrigger.transform.position, target.transform.position);

            if(distance < 15.0f && target.Status.HP < target.Status.MaxHP)
            {
                m_target = target;
                CreateTargetTrigger("tt_skill_stickyturret_01", Actor, target, TimeTrigger.transform.position, Parameters);
                PlaySound("sfx_pc_mechanic_stickyturret_01");
                m_elapsedTime = 0.0f;
                m_delayTime = DelayTime;
                // Returning after the first match limits each repeat to one heal shot.
                return;
            }
        }        
    }

    public void OnUpdate()
    {
        m_delayTime -= Time.deltaTime;

        if(m_delayTime > 0.0f)
        {
            return;
        }

        if(null == m_target)
        {
            return;
        } 

        m_elapsedTime += Time.deltaTime;

        // alpha rises from 0 to 1 over m_rotationTime, and is 0.5 at 0.15 s. Because the lerp
        // starts from the current forward each frame, the turret closes in on the target and holds
        // once alpha reaches 1.
        float alpha = Mathf.Clamp(m_elapsedTime / m_rotationTime, 0.0f, 1.0f);

        Vector3 direction = m_target.transform.position - TimeTrigger.transform.position;

        TimeTrigger.transform.forward = Vector3.Lerp(TimeTrigger.transform.forward, direction, alpha);
    }

    public void OnEnd()
    {
    }
}

public class StickyTurret : ActorScript, ISkillScript
{
    public enum Index
    {
        TriggerLifeTime,
        RepeatTime,
        DamageRaio,
    }

    public StickyTurret()
    {
    }
     
    public Skill.Condition GetCondition()
    {
        return Skill.Condition.Available;
    }

    /// <summary>
    /// The AI casts only when some friend within range is below 99% of max HP, for example under
    /// 990 of 1000. Manual casting has no such check.
    /// </summary>
    public Skill.Condition GetAICondition()
    {
        MRCharacter[] friends = FindFriends(Property.range, TargetSort.Distance, false);

        foreach(MRCharacter friend in friends)
        {
            if(friend.Status.HP < friend.Status.MaxHP * 0.99f)
            {
                return Skill.Condition.Available;
            }
        }

        return Skill.Condition.NoTarget;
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
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        yield return Suspend.Do(Property.startTime);

        if(IsDead())
        {
            yield break;
        }

        TimeTrigger timeTrigger = CreateTimeTrigger(Property.targetTrigger, Property.parameters);
        PlayEffectOnce(timeTrigger.gameObject, "fx_pc_mechanic_redalert_01");
    }
	
}

public class StickyTurret_TargetTrigger : TargetTriggerScript, ITargetTriggerScript
{
    public StickyTurret_TargetTrigger()
    {
    }

    public int[] Parameters
    {
        get;
        set;
    }

    public TargetTrigger TargetTrigger
    {
        get;
        set;
    }

    public GameObject OwnerObject
    {
        set { SetOwner(value); }
    }

    public GameObject TargetObject
    {
        set { SetTarget(value); }
    }

    public void OnBegin()
    {
    }

    public void OnEnd()
    {
    }

    public void OnUpdate()
    {
    }

    public void OnDoneMove()
    {
        if (null == Target)
        {
            return;
        }

        if (Target.IsDead)
        {
            return;
        }

        PlayEffectOnce(Target.gameObject, "fx_common_buff_heal_01");

        // The heal amount comes from the DamageRaio entry and is applied as HealType.Atk.
        int heal = Parameters[(int)StickyTurret.Index.DamageRaio];

        HealTarget(Target, HealType.Atk, heal);

        PlayEffectOnce(Target.gameObject, "fx_pc_mechanic_stickyterret_hit_01");
        PlaySound("sfx_pc_mechanic_stickyturret_02");
    }
}
