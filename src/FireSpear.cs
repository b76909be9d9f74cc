/*
 * Hits one random enemy in range twice with pauses between. First comes a buff that freezes it for
 * a second plus a half-strength hit. About 1.1 seconds later comes a knockdown with a
 * full-strength hit. A check after each wait ends the sequence if the caster has died.
 * FireSpear_Buff stops the victim's animation, AI and navmesh position updates in Begin and
 * restores all three in End.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;



// 화염의 창
public class FireSpear : ActorScript, ISkillScript
{
	public enum Index
	{
		DamageRatio = 0,
		BuffLifeTime = 1,
	}

    public FireSpear()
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
        MRCharacter target = FindRandomEnemy(Property.range);
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        PlayEffectOnce(target.gameObject, Property.castingFX2);

		yield return Suspend.Do(Property.startTime);

		if (IsDead())
		{
			yield break;
		}

		PlayEffectOnce(target.gameObject, Property.applyFX);
		// Read once here and used by both hits; a ratio of 200 yields 100 on the first hit and 200
		// on the second.
		var damageRatio = Property.parameters[(int)Index.DamageRatio];

        yield return Suspend.Do(0.5f);
		
		if (IsDead())
		{
			yield break;
		}

		AddBuff(target, "FireSpear_Buff", Property.parameters);
        MRUtil.ShakeCamera("strong");
		HitTarget(target, damageRatio / 2);

        yield return Suspend.Do(0.7f);

		if (null == target)
		{
			yield break;
		}

		yield return Suspend.Do(0.40f);

		if (IsDead())
		{
			yield break;
		}

		// The victim is put into the Down action for one second just before the full-strength hit.
		SetTargetAction(target, "Down");
		SetTargetDownTime(target, 1.0f);
        MRUtil.ShakeCamera("strong");
		HitTarget(target, damageRatio);
	}
}


// 화염의 창 버프
public class FireSpear_Buff : ActorBuffScript, IBuffScript
{
    public int[] Parameters { get; set; }
    public BuffProperty Property { get; set; }
    public BaseCharacter Caster { set { SetCaster(value); } }
	public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }
	public HitInfo hitInfo;

	/// <summary>
	/// Fixed at one second whatever parameters are passed to the buff.
	/// </summary>
	public float GetLifeTime()
	{
		return 1.0f;
	}

	public float GetRepeatTime()
	{
		return 0f;
	}

	public bool IsUpdate { get { return false; } }

    public string PropertyName { get { return string.Empty; } }

	public void Begin()
	{
		// The one-second pause matches the lifetime, and End resumes the animation in any case.
		Actor.ActionStateManager.Current.PauseAnimation(1f);
		Actor.AIStateManager.enabled = false;
		Actor.NavMeshAgent.updatePosition = false;
    }

    public void Repeat()
    {
	}

	public void Update()
	{
	}

	public void End()
	{
		// Must mirror Begin exactly, or the victim stays frozen with its AI and navmesh position
		// updates disabled.
		Actor.ActionStateManager.Current.ResumeAnimation();
		Actor.AIStateManager.enabled = true;
		Actor.NavMeshAgent.updatePosition = true;
	}

	public void Reset()
	{
	}
}
