/*
 * Places an area trigger that damages enemies standing in it and blasts them when it ends. The
 * skill waits startTime, then shakes the camera and spawns Property.trigger with its parameter
 * array. The trigger reads its lifetime and both damage ratios from that array. At RepeatTime 0.1,
 * OnRepeat hits each enemy visitor with DamageRatio1 and pushes it. OnDestroy hits the visitors
 * left with DamageRatio2 and knocks them down for 2 seconds. The three trigger classes differ only
 * in effect names and lifetime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;


// 프레이밍 스피어
public class FramingSphere : ActorScript, ISkillScript
{
	/// <summary>
	/// Slot order in the shared parameter array; all three trigger classes read DamageRatio1 and
	/// DamageRatio2 through these indices.
	/// </summary>
	public enum Index
	{
        TriggerLifeTime = 0,
        DamageRatio1 = 1,
        DamageRatio2 = 2,
    }

    public FramingSphere()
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

    public SkillProperty Property { get; set; }
    public MRCharacter Caster { set { SetOwner(value); } }
    public int AnimationCount { get { return 1; } }
    public string AnimationName { get { return Property.animation; } }
    public float Duration { get { return 0f; } }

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
        LookAtTarget();

        yield return Suspend.Do(Property.startTime);
        // A caster that died during startTime spawns no trigger and causes no camera shake.
        if (IsDead())
            yield break;

        MRUtil.ShakeCamera("strong");
        // The parameter array is handed on unchanged, so the trigger sees the same TriggerLifeTime
        // and damage ratios as the skill.
        CreateTrigger(Property.trigger, Property.parameters);
    }
}

// 프레이밍 스피어 트리거
internal class FramingSphere_Trigger : ActorScript, ITriggerScript
{
    public FramingSphere_Trigger()
    {
    }

    public GameObject OwnerObject { set { SetOwner(value); } }
	public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }
    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    /// <summary>
    /// The int parameter becomes float seconds; a value of 3 keeps this trigger alive for 3
    /// seconds.
    /// </summary>
    public float LifeTime { get { return Parameters[(int)FramingSphere.Index.TriggerLifeTime]; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0.1f; } }
    public float DelayTime { get { return 0f; } }

	public void OnBegin()
	{
		PlayEffect(Trigger.gameObject, "fx_pc_warlock_framingsphere_01");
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
	}

	public void OnLeave(GameObject visitor)
	{
	}

	public void OnRepeat(GameObject[] visitors)
	{
        if (visitors.Length == 0) return;

        var damageRatio = Parameters[(int)FramingSphere.Index.DamageRatio1];
        var offset = Vector3.zero;
        offset.z = -1.0f;

        // Each visitor on a tick takes its own DamageRatio1 hit, hit effect, fire sound and push;
        // with two enemies inside, a tick produces two of each.
        foreach (GameObject visitor in visitors)
		{
			// The push goes through the visitor's MRCharacter object, so each visitor is expected
			// to carry that component.
			var target = visitor.GetComponent<MRCharacter>();
			HitTarget(visitor, damageRatio);
			PlayEffectOnce(visitor, "fx_pc_warlock_normal_hit_01");
			PlaySound("sfx_common_hit_fire_01");
			CreateMoveEvent(target.gameObject, offset, 2.0f, 0.1f, 0.0f);
        }
    }

    public void OnDestroy(GameObject[] visitors)
    {
        MRUtil.ShakeCamera("strong");
        // Read once per destroy; each remaining visitor takes its own full DamageRatio2 hit, so
        // three enemies inside means three hits at that ratio.
        var damageRatio = Parameters[(int)FramingSphere.Index.DamageRatio2];
        foreach (GameObject visitor in visitors)
        {
            // The explosion effect sits inside the loop, so with no visitors the camera still
            // shakes but no explosion effect plays.
            PlayEffectOnce(Trigger.gameObject, "fx_pc_warlock_flamingsphere_exlpo_01");
            HitTarget(visitor, damageRatio);
            SetTargetDownTime(visitor, 2.0f);
            // Every remaining visitor is downed for 2 seconds after the final hit.
            SetTargetAction(visitor, "Down");
        }
    }
}



// 프레이밍 스피어 트리거
internal class FramingSphere_Trigger2 : ActorScript, ITriggerScript
{
    public FramingSphere_Trigger2()
    {
    }

    public GameObject OwnerObject { set { SetOwner(value); } }
	public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }
    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    /// <summary>
    /// Fixed lifetime instead of TriggerLifeTime; Parameters is still read for both damage ratios.
    /// </summary>
    public float LifeTime { get { return 0.8f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0.1f; } }
    public float DelayTime { get { return 0f; } }

	public void OnBegin()
	{
		PlayEffect(Trigger.gameObject, "fx_cm_skill_framingsphere_01");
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
	}

	public void OnLeave(GameObject visitor)
	{
	}

	public void OnRepeat(GameObject[] visitors)
	{
        if (visitors.Length == 0) return;

        var damageRatio = Parameters[(int)FramingSphere.Index.DamageRatio1];
        var offset = Vector3.zero;
        offset.z = -1.0f;

        foreach (GameObject visitor in visitors)
		{
			var target = visitor.GetComponent<MRCharacter>();
			HitTarget(visitor, damageRatio);
			PlayEffectOnce(visitor, "fx_pc_warlock_normal_hit_01");
			PlaySound("sfx_common_hit_fire_01");
			CreateMoveEvent(target.gameObject, offset, 2.0f, 0.1f, 0.0f);
        }
    }

    public void OnDestroy(GameObject[] visitors)
    {
        MRUtil.ShakeCamera("strong");
        var damageRatio = Parameters[(int)FramingSphere.Index.DamageRatio2];
        foreach (GameObject visitor in visitors)
        {
            PlayEffectOnce(Trigger.gameObject, "fx_cm_skill_flamingsphere_exlpo_01");
            HitTarget(visitor, damageRatio);
            SetTargetDownTime(visitor, 2.0f);
            SetTargetAction(visitor, "Down");
        }
    }
}




// 프레이밍 스피어 트리거
internal class FramingSphere_Trigger3 : ActorScript, ITriggerScript
{
    public FramingSphere_Trigger3()
    {
    }

    public GameObject OwnerObject { set { SetOwner(value); } }
	public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }
    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    /// <summary>
    /// Same 0.8-second lifetime as FramingSphere_Trigger2; this class differs from it only in the
    /// effects played at begin and at the explosion.
    /// </summary>
    public float LifeTime { get { return 0.8f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0.1f; } }
    public float DelayTime { get { return 0f; } }

	public void OnBegin()
	{
		PlayEffect(Trigger.gameObject, "fx_raidboss01_skill01_01");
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
	}

	public void OnLeave(GameObject visitor)
	{
	}

	public void OnRepeat(GameObject[] visitors)
	{
        if (visitors.Length == 0) return;

        // Both damage ratios come from the same slots as in the other classes, so the parameter
        // array must hold at least three entries.
        var damageRatio = Parameters[(int)FramingSphere.Index.DamageRatio1];
        var offset = Vector3.zero;
        offset.z = -1.0f;

        foreach (GameObject visitor in visitors)
		{
			var target = visitor.GetComponent<MRCharacter>();
			HitTarget(visitor, damageRatio);
			PlayEffectOnce(visitor, "fx_pc_warlock_normal_hit_01");
			PlaySound("sfx_common_hit_fire_01");
			CreateMoveEvent(target.gameObject, offset, 2.0f, 0.1f, 0.0f);
        }
    }

    public void OnDestroy(GameObject[] visitors)
    {
        MRUtil.ShakeCamera("strong");
        var damageRatio = Parameters[(int)FramingSphere.Index.DamageRatio2];
        foreach (GameObject visitor in visitors)
        {
            PlayEffectOnce(Trigger.gameObject, "fx_raidboss01_skill01_02");
            HitTarget(visitor, damageRatio);
            SetTargetDownTime(visitor, 2.0f);
            SetTargetAction(visitor, "Down");
        }
    }
}
