/*
 * Dash skill that picks a Character within 100 units as the actor's target, faces it, waits the
 * wind-up and spawns Property.trigger with Property.parameters. DashAttack_Trigger reads
 * DamageRatio (index 0) from those parameters to move the caster and deal the hits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

public class DashAttack : ActorScript, ISkillScript
{
	public enum Index
	{
		DamageRatio,
		LifeTime,
	};

	private const float MoveTime = 0.2f;

	public Skill.Condition GetCondition()
	{
		MRCharacter[] enemies = FindEnemies(100f,TargetSort.Distance,true);

		MRCharacter target = null;
		// Each Character in the result overwrites TargetCharacter, so the one left is the last
		// Character in the array's order. Non-Character enemies never count.
		foreach (var enemy in enemies)
		{
			if (enemy is Character)
			{
				this.Actor.TargetCharacter = enemy;
				target = enemy;
			}
		}
		if (null != target)
		{
	
			return Skill.Condition.Available;
		}

		return Skill.Condition.NoTarget;
	}

	public Skill.Condition GetAICondition()
	{
		return GetCondition();
	}

	#region ISkillScript implementation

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

	#endregion

	#region IEnumarator<CoroutinePhase> Implementation
	public IEnumerator<CoroutinePhase> Coroutine()
	{
		// Faces the target that GetCondition stored, before the wind-up starts.
		LookAtTarget(this.Actor.TargetCharacter);
		PlayEffectOnce(Property.castingFX);

		yield return Suspend.Do(Property.startTime);
		if (IsDead())
		{
			yield break;
		}

		CreateTrigger(Property.trigger, Property.parameters);
	}
	#endregion
}
