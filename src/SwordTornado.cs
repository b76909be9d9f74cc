/*
 * Taunts nearby enemies, then sends out three short damage pulses. The coroutine switches every
 * enemy within 15 units that isn't already targeting the caster onto it, waits Property.startTime,
 * and creates Property.trigger three times 0.4 s apart, checking IsDead() before each one. Each
 * pulse is a SwordTornado_Trigger that lives 0.1 s, reacts to enemies, and hits each entering
 * visitor with the DamageRatio parameter. An enemy standing in all three pulses is therefore hit
 * three times.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;


internal class SwordTornado_Trigger : ActorScript, ITriggerScript
{
    public SwordTornado_Trigger()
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

    /// <summary>
    /// With a 0.1 s life and an empty OnRepeat, damage comes only through OnEnter.
    /// </summary>
    public float LifeTime
    {
        get { return 0.1f; }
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
        // Damage uses the DamageRatio entry at index 0 of the parameters the skill passed to
        // CreateTrigger.
        int damageRatio = Parameters[(int)SwordTornado.Index.DamageRatio];

        HitTarget(visitor, damageRatio);

        PlayEffectOnce(visitor, "fx_pc_knight_normal_hit_01");
        PlaySound("sfx_common_hit_blade_01");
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

public class SwordTornado : ActorScript, ISkillScript
{
    public enum Index
    {
        DamageRatio,
    }

    public SwordTornado()
    { 
    }

    public Skill.Condition GetCondition()
    {
        return Skill.Condition.Available;
    }

    /// <summary>
    /// Manual use is always allowed, but the AI waits until its target is within Property.range.
    /// </summary>
    public Skill.Condition GetAICondition()
    {
        return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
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

        MRCharacter[] enemies = FindEnemies(15.0f, TargetSort.Distance);

        foreach (MRCharacter enemy in enemies)
        {
            if (enemy.TargetCharacter == Actor)
            {
                continue;
            }

            enemy.TargetCharacter = Actor;

            PlayEffectOnce(enemy.gameObject, Property.applyFX);
        }

        yield return Suspend.Do(Property.startTime);

        if (IsDead())
        {
            yield break;
        }

        MRUtil.ShakeCamera("strong");

        // Three pulses at 0.4 s spacing span about 0.8 s from the first to the last.
        for (int i = 0; i < 3; ++i)
        {
            // Checked at the top of each pass, so a caster killed during a 0.4 s pause creates no
            // further pulse.
            if (IsDead())
            {
                yield break;
            }

            CreateTrigger(Property.trigger, Property.parameters);

            yield return Suspend.Do(0.4f);
        }       
    }
}
