/*
 * Drops a damaging zone on a random enemy. The skill coroutine picks an enemy within
 * Property.range and plays the cast effects, then waits Property.startTime plus 0.2. It then hits
 * that enemy directly, shakes the camera and spawns the trigger at the enemy's position with
 * Property.parameters. FireSpearBomb_Trigger receives those same parameters: index 0 is the damage
 * ratio, and indices 1 and 2, divided by ten, give its lifetime and repeat interval. An enemy is
 * struck once on entering, then again on every repeat while it stays inside and alive.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;

public class FireSpearBomb : ActorScript, ISkillScript
{
	public enum Index
	{
		DamageRatio,
		LifeTime,
		RefeatTime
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
		base.StopEffect();
	}

	public System.Collections.Generic.IEnumerator<CoroutinePhase> Coroutine()
	{
		// The target is chosen once here and reused after both waits, so it may be gone by the
		// time the hit lands.
		MRCharacter target = base.FindRandomEnemy(Property.range);
		base.PlayEffectOnce(Property.castingFX);
		base.PlaySound(Property.castingSFX);
		base.PlayEffectOnce(target.gameObject, Property.castingFX2);
		yield return Suspend.Do(Property.startTime);
		if (base.IsDead())
			yield break;
		base.PlayEffectOnce(target.gameObject, Property.applyFX);
		yield return Suspend.Do(0.2f);
		if (base.IsDead())
			yield break;
		// Unity's boolean conversion is false for a destroyed character as well as for null, so a
		// target destroyed during the waits ends the cast before the hit and the trigger.
		if (!target)
			yield break;
		MRUtil.ShakeCamera("strong");
		base.HitTarget(target, 150, HitReason.Skill);
		base.CreateTrigger(Property.trigger, target.transform.position, Property.parameters);
	}
}

internal class FireSpearBomb_Trigger : ActorScript, ITriggerScript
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
			// Stored in tenths: a parameter of 35 gives a lifetime of 3.5, and RepeatTime below
			// uses the same scale.
			return Parameters[1] / 10f;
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
			return Parameters[2] / 10f;
		}
	}

	public float DelayTime
	{
		get
		{
			return 0.7f;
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
		base.StopEffect();
	}

	public void OnEnter(GameObject visitor)
	{
		int damageRatio = Parameters[0];
		base.HitTarget(visitor, damageRatio, HitReason.Skill);
		base.PlayEffectOnce(visitor, Actor.HitEffect2);
		base.PlaySound(Actor.HitSound);
	}

	public void OnLeave(GameObject visitor)
	{
	}

	public void OnRepeat(GameObject[] visitors)
	{
		if (visitors.Length == 0)
			return;
		int damageRatio = Parameters[0];
		GameObject[] array = visitors;
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = array[i];
			MRCharacter component = gameObject.GetComponent<MRCharacter>();
			// Visitors that are already dead are skipped, so they get no damage, effect or sound.
			if (!component.IsDead)
			{
				base.HitTarget(gameObject, damageRatio, HitReason.Skill);
				base.PlayEffectOnce(gameObject, Actor.HitEffect2);
				base.PlaySound(Actor.HitSound);
			}
		}
	}

	public void OnDestroy(GameObject[] visitors)
	{
	}
}
