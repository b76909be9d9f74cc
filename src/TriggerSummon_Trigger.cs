/*
 * Enemy trigger that lasts 0.2 seconds, does not move and has a zero repeat time. During that
 * window, each enemy that enters is hit once with Parameters[0] and gets the actor's hit effect
 * and sound. OnEnd stops the effect.
 */
using UnityEngine;
using SharedEngine;
using SharedEngine.Game;
using Shared;

class TriggerSummon_Trigger : ActorScript, ITriggerScript
{
	public GameObject OwnerObject { set { SetOwner(value); } }
	public Trigger Trigger { get; set; }
	public int[] Parameters { get; set; }
	
	public bool IsAutoMove { get { return false; } }
	public bool IsDestroyAtMaxVisitor { get { return false; } }
	public float LifeTime { get { return 0.2f; } }
	public int MaxVisitorCount { get { return 0; } }
	public Relation Relation { get { return Relation.Enemy; } }
	public float RepeatTime { get { return 0; } }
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
		// Parameters[0] is the AtkRatio slot of TriggerSummon.Index.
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
	}
	public void OnDestroy(GameObject[] visitors)
	{
	}
}
