/*
 * Trigger that pulls enemies toward its own position, then damages everyone still inside when it
 * is destroyed. When an enemy enters, its AI is turned off and it is ordered to move to the
 * trigger; its AI is turned back on when it leaves. The lifetime comes from Parameters[0]. On
 * destruction each remaining visitor takes Parameters[1] damage and has its AI enabled again.
 */
using System;
using SharedEngine;
using SharedEngine.Game;
using Shared;
using UnityEngine;


internal class CandyBomb_Trigger : ActorScript, ITriggerScript
{
	public CandyBomb_Trigger()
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

	/// <summary>
	/// The int in Parameters[0] is converted to float seconds; for example, 3 gives a 3-second
	/// bomb.
	/// </summary>
	public float LifeTime
	{
		get
		{
			return this.Parameters[0];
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
		base.StopEffect();
	}

	public void OnEnter(GameObject visitor)
	{
		MRCharacter component = visitor.GetComponent<MRCharacter>();
		// Dead characters and objects whose name contains "dummy" are left alone, so their AI is
		// never turned off.
		if (null == visitor)
		{
			return;
		}
		if (component.IsDead)
		{
			return;
		}
		if (visitor.name.Contains("dummy") == true)
		{
			return;
		}
		base.DisableTargetAI(visitor);
		base.SetTargetAction(visitor, "Move");
		// The destination is the trigger's position when the enemy enters; the trigger itself does
		// not move, since IsAutoMove is false.
		base.GoToPosition(visitor, this.Trigger.transform.position);
		base.PlayEffect(visitor, "fx_common_debuff_dazzle_01");
	}

	public void OnLeave(GameObject visitor)
	{
		MRCharacter component = visitor.GetComponent<MRCharacter>();
		if (null == visitor)
		{
			return;
		}
		if (component.IsDead)
		{
			return;
		}
		if (visitor.name.Contains("dummy") == true)
		{
			return;
		}
		// An enemy that leaves before destruction gets its AI back here, because OnDestroy only
		// handles those still inside.
		base.EnableTargetAI(visitor);
	}

	public void OnRepeat(GameObject[] visitors)
	{
	}

	public void OnDestroy(GameObject[] visitors)
	{
		base.PlayEffectOnce(this.Trigger.gameObject, "fx_pc_mechanic_steakbomb_explo_01");
		base.PlaySound("sfx_pc_mechanic_candybomb_02");
		int num = this.Parameters[1];
		for (int i = 0; i < visitors.Length; i++)
		{
			GameObject gameObject = visitors[i];
			base.HitTarget(gameObject, num, HitReason.Skill, true);
			base.PlayEffectOnce(gameObject, "fx_common_hit_bomb_01");
			// This pairs with the DisableTargetAI call in OnEnter for characters still inside at
			// the end.
			base.EnableTargetAI(gameObject);
		}
	}
}
