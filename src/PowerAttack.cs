/*
 * Single-target hit skill plus a target trigger class. The skill captures the target before the
 * wait and plays both casting effects and the casting sound up front. It then waits
 * Property.startTime, hits the captured target with the DamageRatio parameter, and plays the apply
 * effect and the actor's hit sound. PowerAttack_TargetTrigger hits its Target with Parameters[0]
 * when its move completes; the skill coroutine never creates it.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class PowerAttack : ActorScript, ISkillScript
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
    public string AnimationName { get { return Property.animation; } }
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
        StopEffect();
    }

    //============================================================= ==================

    public IEnumerator<CoroutinePhase> Coroutine()
    {
		// Captured before the wait, whereas NamyPowerAttack reads its target after the wait; a
		// target switch during startTime does not redirect this hit.
		MRCharacter currenttarget = Actor.TargetCharacter;
		
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
		// Both casting effects play before the wait here, so only the apply sound and the hit are
		// timed to startTime.
		PlayEffectOnce(Property.castingFX2);
        yield return Suspend.Do(Property.startTime);

        PlaySound(Property.applySFX);

        if (IsDead()) yield break;
		// Either check ends the coroutine with no hit, no apply effect and no hit sound.
		if (null == currenttarget) yield break;
		
		int damageRatio = Property.parameters[(int)Index.DamageRatio];
        HitTarget(currenttarget, damageRatio, HitReason.Normal, true);
        PlayEffectOnce(currenttarget.gameObject, Property.applyFX);
		PlaySound(Actor.HitSound);
    }
}

//============================================================= ==================

public class PowerAttack_TargetTrigger : TargetTriggerScript, ITargetTriggerScript
{
    //============================================================= ==================

    public int[] Parameters { get; set; }
    public TargetTrigger TargetTrigger { get; set; }

    public GameObject OwnerObject { set { SetOwner(value); } }
    public GameObject TargetObject { set { SetTarget(value); } }

    //============================================================= ==================

    public void OnBegin()
    {
    }

    //============================================================= ==================

    public void OnEnd()
    {
    }

    //============================================================= ==================

    public void OnUpdate()
    {
    }

    //============================================================= ==================

    public void OnDoneMove()
    {
		// Reads the ratio from position 0 of whatever array the trigger was given.
		int damageRatio = Parameters[0];
        HitTarget(Target, damageRatio, HitReason.Normal, true);
    }
}
