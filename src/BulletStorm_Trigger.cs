/*
 * Short-lived enemy-only trigger that each BulletStorm shot creates. It lasts 0.1 seconds and
 * shakes the camera when it starts. Each enemy that enters is hit with Parameters[0] and gets a
 * hit effect and sound.
 */
using SharedEngine;
using SharedEngine.Game;
using Shared;
using UnityEngine;


internal class BulletStorm_Trigger : ActorScript, ITriggerScript
{
	public BulletStorm_Trigger()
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
			return 0.1f;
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
		MRUtil.ShakeCamera("strong");
	}

	public void OnUpdate()
	{
	}

	public void OnEnd()
	{
	}

	public void OnEnter(GameObject visitor)
	{
		// Parameters is the skill's Property.parameters array, so index 0 matches the DamageRatio
		// entry of BulletStorm.Index. An empty array throws here.
		int num = this.Parameters[0];
		base.HitTarget(visitor, num, HitReason.Skill, true);
		base.PlayEffectOnce(visitor, "fx_pc_gunner_normal_hit_01");
		base.PlaySound("sfx_common_hit_bow_01");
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
