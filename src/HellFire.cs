/*
 * Places a short-lived fire zone on a random enemy. The skill looks for an enemy within 20 units;
 * Property.range only gates availability. It then waits Property.startTime and spawns
 * HellFire_Trigger at the enemy's position with Property.parameters. The trigger lives for 0.2
 * with no delay and a repeat time of 0. Damage comes from OnEnter, using parameter 0 as the damage
 * ratio and parameter 1 to choose between water and fire hit effects.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;

public class HellFire : ActorScript, ISkillScript
{
	public enum Index
	{
		DamageRatio,
		EffectIndex
	}

	public Skill.Condition GetCondition()
	{
		return base.IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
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
		set
		{
			SetOwner(value);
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
			return Property.animation;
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
		StopEffect();
	}

	public System.Collections.Generic.IEnumerator<CoroutinePhase> Coroutine()
	{
		// The enemy is picked before the wait, so the zone is later placed on this same character.
		MRCharacter target = base.FindRandomEnemy(20f, true, null);
		base.PlayEffectOnce(Property.castingFX);
		base.PlaySound(Property.castingSFX);
		yield return Suspend.Do(Property.startTime);
		base.PlayEffectOnce(Property.castingFX2);
		base.PlaySound(Property.voiceSFX);
		if (base.IsDead())
			yield break;
		// The zone is only dropped when an enemy was found within 20 units and still exists.
		if (target == null)
			yield break;
		base.PlayEffectOnce(target.gameObject, Property.applyFX);
		base.CreateTrigger(Property.trigger, target.transform.position, Property.parameters);
	}
}

internal class HellFire_Trigger : ActorScript, ITriggerScript
{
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
		get
		{
			return false;
		}
	}

	public bool IsDestroyAtMaxVisitor
	{
		get
		{
			return false;
		}
	}

	public float LifeTime
	{
		get
		{
			return 0.2f;
		}
	}

	public int MaxVisitorCount
	{
		get
		{
			return 0;
		}
	}

	public Relation Relation
	{
		get
		{
			return Relation.Enemy;
		}
	}

	public float RepeatTime
	{
		get
		{
			return 0f;
		}
	}

	public float DelayTime
	{
		get
		{
			return 0f;
		}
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
		// The parameter layout matches the Index enum: DamageRatio at 0 and EffectIndex at 1.
		int damageRatio = Parameters[0];
		int value = Parameters[1];
		base.HitTarget(visitor, damageRatio, HitReason.Skill);
		// Only a value of exactly 1 selects the water effects; 0, 2 or any other value falls
		// through to the fire effects.
		if (value == 1)
		{
			base.PlayEffectOnce(visitor, "fx_common_hit_water_01");
			base.PlaySound("sfx_common_hit_water_01");
		}
		else
		{
			base.PlayEffectOnce(visitor, "fx_common_hit_fire_01");
			base.PlaySound("sfx_common_hit_fire_01");
		}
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
