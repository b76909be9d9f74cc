/*
 * Lingering fire area that lives for Parameters[0]. Every Parameters[1]/10 it hits each living
 * visitor for a third of Parameters[2] and plays the owner's hit effect and sound. OnEnter records
 * distinct visitors, and OnBegin hits those recorded at full damage.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

class FireField_Trigger : ActorScript, ITriggerScript
{
	#region ITriggerScript implementation

	public GameObject OwnerObject { set { SetOwner(value); } }
	public Trigger Trigger { get; set; }
	public int[] Parameters { get; set; }

	public bool IsAutoMove { get { return false; } }
	public bool IsDestroyAtMaxVisitor { get { return true; } }
	public float LifeTime { get { return Parameters[ (int)FireField.Index.TriggerLifeTime]; } }
	public int MaxVisitorCount { get { return 0; } }
	public Relation Relation { get { return Relation.Enemy; } }
	/// <summary>
	/// Stored in tenths: a parameter of 5 gives 0.5, because the float divisor keeps the result
	/// fractional.
	/// </summary>
	public float RepeatTime { get { return Parameters[ (int)FireField.Index.TriggerRepeatTime]/10f; } }
	public float DelayTime { get { return 0.0f; } }

	private List<GameObject> m_visitors = new List<GameObject>();

	public void OnBegin()
	{
		foreach (GameObject visitor in m_visitors)
		{
			int damage = Parameters [(int)FireField.Index.DamageRatio];
			HitTarget(visitor, damage, HitReason.Skill, true);
		}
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
		// This check keeps one entry per visitor even if it enters several times.
		if(this.m_visitors.Contains(visitor))
		{
			return;
		}

		this.m_visitors.Add(visitor);
	}

	public void OnLeave(GameObject visitor)
	{
	}

	public void OnRepeat(GameObject[] visitors)
	{
		if(0 == visitors.Length)
		{
			return;
		}

		int damage = Parameters [(int)FireField.Index.DamageRatio];
		foreach (GameObject visitor in visitors)
		{
			MRCharacter target = visitor.GetComponent<MRCharacter>();

			if(true == target.IsDead)
			{
				continue;
			}

			// Integer division: a DamageRatio of 100 gives 33 per repeat, and 2 gives 0.
			HitTarget(visitor, damage/3, HitReason.Skill, true);

			PlayEffectOnce(visitor, Actor.HitEffect2);
			PlaySound(Actor.HitSound);
		}
		return;
	}

	public void OnDestroy(GameObject[] visitors)
	{
	}

	#endregion
}
