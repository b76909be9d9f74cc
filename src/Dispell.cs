/*
 * Skill that strips all buffs from nearby enemies. After startTime, if the caster is still alive,
 * it finds enemies within 30 units sorted by distance. It calls RemoveBuffAll on each one not
 * marked as a boss and plays applyFX on it. Players can always cast it; the AI needs a target
 * within Property.range.
 */
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using Shared;
using UnityEngine;


public class Dispell : ActorScript, ISkillScript
{
	public Dispell()
	{
	}

	public Skill.Condition GetCondition()
	{
		return Skill.Condition.Available;
	}

	public Skill.Condition GetAICondition()
	{
		return (base.IsTargetInRange(this.Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget);
	}

	public SkillProperty Property
	{
		get;
		set;
	}

	public MRCharacter Caster
	{
		set
		{
			base.SetOwner(value);
		}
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
			return this.Property.animation;
		}
	}

	public float Duration
	{
		get
		{
			return 0f;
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
		base.StopEffect();
	}

	public IEnumerator<CoroutinePhase> Coroutine()
	{
		base.PlayEffectOnce(this.Property.castingFX);
		base.PlaySound(this.Property.castingSFX);
		yield return Suspend.Do(this.Property.startTime);
		if (base.IsDead())
		{
			yield break;
		}
		// The 30-unit radius is fixed here and does not follow Property.range, which only gates
		// the AI.
		MRCharacter[] enemies = base.FindEnemies(30f, TargetSort.Distance, true, -1, new MRCharacter[0]);
		foreach (MRCharacter enemy in enemies)
		{
			// A boss is skipped and keeps its buffs.
			if (enemy.DynamicProperty["boss"] == 1)
			{
				continue;
			}
			base.RemoveBuffAll(enemy);
			base.PlayEffectOnce(enemy.gameObject, this.Property.applyFX);
		}
		yield break;
	}
}
