/*
 * Makes the caster draw aggro and then raises its own attack. Every enemy within 15 units that is
 * not already targeting the caster is forced to target it and marked with applyFX. After startTime
 * the caster, if alive, gains FireSword_Buff. That buff raises its attack ratio for Parameters[0]
 * seconds and takes the same amount back when it ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;


// 불화살
public class FireSword : ActorScript, ISkillScript
{
	public enum Index
	{
		LifeTime = 0,
		AtkRatio = 1,
	}

    public FireSword()
    {
    }

	/// <summary>
	/// Players can always cast it; only the AI version requires a target in range.
	/// </summary>
	public Skill.Condition GetCondition()
	{
        return Skill.Condition.Available;
    }

	public Skill.Condition GetAICondition()
	{
        return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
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
        var enemies = FindEnemies(15.0f, TargetSort.Distance, true);
        foreach (MRCharacter enemy in enemies)
        {
            // Enemies already targeting the caster are skipped, so they get no second applyFX.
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

		AddBuff("FireSword_Buff", Property.parameters);
	}
}


// 불화살 버프
public class FireSword_Buff : ActorBuffScript, IBuffScript
{
    public int[] Parameters { get; set; }
    public BuffProperty Property { get; set; }
    public BaseCharacter Caster { set { SetCaster(value); } }
	public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }

	public float GetLifeTime()
	{
		return Parameters[0];
	}

	public float GetRepeatTime()
	{
		return 0f;
	}

	public bool IsUpdate { get { return false; } }

    public string PropertyName { get { return string.Empty; } }

	public void Begin()
	{
        // Begin and End add and remove the same AtkRatio. With 30 the attack ratio rises by 30 for
        // the buff's lifetime and drops by 30 at End, leaving no net change.
        var atkRatio = Parameters[1];
        AddAtkRatio(atkRatio);
	}

	public void Repeat()
	{
	}

	public void Update()
	{
	}

	public void End()
	{
        var atkRatio = Parameters[1];
        AddAtkRatio(-atkRatio);
		StopEffect();
	}

	public void Reset()
	{
	}
}
