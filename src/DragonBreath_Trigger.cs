/*
 * Fire area that lasts 1.5 seconds and affects only enemies. Each enemy that enters is hit once
 * with Parameters[0] and gets a fire hit effect. It also receives DragonBreath_Buff with the same
 * parameter array, so the burn reads its lifetime, interval and damage from indices 1 to 3.
 */
using SharedEngine;
using SharedEngine.Game;
using Shared;
using UnityEngine;


internal class DragonBreath_Trigger : ActorScript, ITriggerScript
{
	public DragonBreath_Trigger()
	{
	}

	public GameObject OwnerObject
	{
		set
		{
			base.SetOwner(value);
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
			return 1.5f;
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
	}

	public void OnEnter(GameObject visitor)
	{
		int num = this.Parameters[0];
		base.HitTarget(visitor, num, HitReason.Skill, true);
		base.PlayEffectOnce(visitor, "fx_common_hit_fire_01");
		// The whole array is passed, not a slice, so the buff's indices match the skill's Index
		// enum.
		base.AddBuff(visitor, "DragonBreath_Buff", this.Parameters);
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
