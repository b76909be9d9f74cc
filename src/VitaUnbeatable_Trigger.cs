/*
 * Stationary enemy trigger that lasts Parameters[0] and repeats every 0.3 seconds. Each enemy that
 * enters is hit at once with Parameters[1]. Every repeat hits each current visitor again, skipping
 * dead ones, and plays the actor's hit effect and sound.
 */
using UnityEngine;
using SharedEngine;
using SharedEngine.Game;
using Shared;

class VitaUnbeatable_Trigger : ActorScript, ITriggerScript
{
	public GameObject OwnerObject { set { SetOwner(value); } }
	public Trigger Trigger { get; set; }
	public int[] Parameters { get; set; }
	
	public bool IsAutoMove { get { return false; } }
	public bool IsDestroyAtMaxVisitor { get { return false; } }
	/// <summary>
	/// Read as-is, unlike WaterFountain_Trigger, which divides by 10; a value of 5 means a lifetime
	/// of 5.
	/// </summary>
	public float LifeTime { get { return Parameters[0]; } }
	public int MaxVisitorCount { get { return 0; } }
	public Relation Relation { get { return Relation.Enemy; } }
	public float RepeatTime { get { return 0.3f; } }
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
		int damageRatio = Parameters[1];
		HitTarget(visitor, damageRatio, HitReason.Skill);
		PlayEffectOnce(visitor, Actor.HitEffect2);
		PlaySound(Actor.HitSound);
	}
	public void OnLeave(GameObject visitor)
	{
	}
	public void OnRepeat(GameObject[] visitors)
	{
		// An empty visitor list returns before the damage ratio is read.
		if (visitors.Length == 0)
		{
			return;
		}
		int damageRatio = Parameters[1];
		foreach (GameObject visitor in visitors)
		{
			MRCharacter visitorChar = visitor.GetComponent<MRCharacter>();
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
