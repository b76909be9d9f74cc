/*
 * Fires a single delayed shot. During the wind-up a line effect is drawn from the caster's weapon
 * node to the target's center node, and after Property.startTime a target trigger is created
 * toward the target captured at cast. Snipe_TargetTrigger receives the same Property.parameters
 * array and, in OnDoneMove, damages its target with the DamageRatio entry at index 0, so both
 * classes depend on that shared layout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;


public class Snipe : ActorScript, ISkillScript
{
    public enum Index
    {
        DamageRatio,
    }

    public Snipe()
    {
    }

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
        // Captured before the suspend, so the shot follows the target chosen at cast time.
        MRCharacter currentTarget = Actor.TargetCharacter;

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        LookAtTarget();

        LineFX lineFX =  PlayEffectOnce("fx_pc_launcher_snipe_02") as LineFX;

        lineFX.AddPoints(Actor.WeaponFXNode, new Transform[] { Actor.TargetCharacter.CenterFXNode });

        yield return Suspend.Do(Property.startTime);
        // If the caster dies during the wind-up, no trigger is created, although the line effect
        // has already started.
        if (IsDead())
            yield break;

        MRUtil.ShakeCamera("strong");

        CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);
    }
}

public class Snipe_TargetTrigger : TargetTriggerScript, ITargetTriggerScript
{
    public Snipe_TargetTrigger()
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

    /// <summary>
    /// Runs when the trigger's movement completes. A null Target ends here with no damage, effect
    /// or sound.
    /// </summary>
    public void OnDoneMove()
    {
        if (null == Target)
        {
            return;
        }

        int damageRatio = Parameters[(int)Snipe.Index.DamageRatio];

        MRUtil.ShakeCamera("strong");

        HitTarget(Target, damageRatio);

        PlayEffectOnce(Target.gameObject, "fx_pc_launcher_snipe_hit_01");
        PlaySound("sfx_pc_launcher_bombing_02");
    }
}
