/*
 * Stationary enemy trigger that hits each entering enemy once with Parameters[0]. On every repeat
 * it hits each living visitor again and plays the actor's hit effect and sound. Lifetime and
 * repeat time are stored in tenths and divided by 10.
 */
using UnityEngine;
using SharedEngine;
using SharedEngine.Game;
using Shared;

class WaterFountain_Trigger : ActorScript, ITriggerScript
{
	public GameObject OwnerObject { set { SetOwner(value); } }
	public Trigger Trigger { get; set; }
	public int[] Parameters { get; set; }
	
	public bool IsAutoMove { get { return false; } }
	public bool IsDestroyAtMaxVisitor { get { return false; } }
	/// <summary>
	/// Float division: a LifeTime parameter of 25 gives 2.5, and 30 gives 3.
	/// </summary>
	public float LifeTime { get { return Parameters[1] / 10f; } }
	public int MaxVisitorCount { get { return 0; } }
	public Relation Relation { get { return Relation.Enemy; } }
	/// <summary>
	/// A RefeatTime parameter of 5 gives a repeat every 0.5.
	/// </summary>
	public float RepeatTime { get { return Parameters[2] / 10f; } }
	public float DelayTime { get { return 0; } }  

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
		int damageRatio = Parameters[0];
		HitTarget(visitor, damageRatio, HitReason.Skill);
		PlayEffectOnce(visitor, Actor.HitEffect2);
		PlaySound(Actor.HitSound);
	}
	public void OnLeave(GameObject visitor)
	{
	}
	public void OnRepeat(GameObject[] visitors)
	{
		if (visitors.Length == 0)
		{
			return;
		}
		int damageRatio = Parameters[0];
		foreach (GameObject visitor in visitors)
		{
			MRCharacter visitorChar = visitor.GetComponent<MRCharacter>();
			// Dead visitors are skipped with no hit, effect or sound.
			if (visitorChar.IsDead)
			{
				continue;
			}
			HitTarget(visitor, damageRatio, HitReason.Skill);
			PlayEffectOnce(visitor, Actor.HitEffect2);
			PlaySound(Actor.HitSound);
		}
	}
	public void OnDestroy(GameObject[] visitors)
	{
	}
}
