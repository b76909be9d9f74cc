/*
 * Enemy-only area trigger that hits each enemy once on entry and then hits every living enemy
 * inside again at each repeat interval until its lifetime ends. Damage, lifetime and interval come
 * from the parameters MultiHit passes, read through MultiHit.Index. The hit effect and sound come
 * from the owning actor. It has no visitor cap and does not move on its own.
 */
using UnityEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

class MultiHit_Trigger : ActorScript, ITriggerScript
{
	#region Implement ITriggerScript
	public	GameObject OwnerObject
	{
		set { SetOwner( value ); }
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
		get { return false; }
	}
	
	public bool IsDestroyAtMaxVisitor
	{
		get { return false; }
	}
	
	public float LifeTime
	{
		// Stored in tenths: a parameter of 35 gives 3.5 seconds, and the float cast before
		// dividing keeps the fraction.
		get { return (float)Parameters[(int)MultiHit.Index.LifeTime] / 10; }
	}
	
	public int MaxVisitorCount
	{
		get { return 0; }
	}
	
	public Relation Relation
	{
		get { return Relation.Enemy; }
	}
	
	public float RepeatTime
	{
		// Same tenths scale as LifeTime; a value of 5 hits everyone still inside every 0.5
		// seconds.
		get { return (float)Parameters[(int)MultiHit.Index.RefeatTime] / 10; }
	}
	
	public float DelayTime
	{
		get { return 0; }
	}
	
	public void  OnBegin()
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
	
	public void OnEnter( GameObject visitor )
	{
		int atkRatio = Parameters[(int)MultiHit.Index.DamageRatio];
		HitTarget(visitor, atkRatio, HitReason.Skill, true);
		PlayEffectOnce(visitor, Actor.HitEffect2);
		PlaySound(Actor.HitSound);
	}
	
	public void OnLeave( GameObject visitor )
	{
	}
	
	public void OnRepeat( GameObject[] visitors )
	{
		if( visitors.Length == 0)
			return;
		
		int atkRatio = Parameters[(int)MultiHit.Index.DamageRatio];
		
		foreach(GameObject visitor in visitors)
		{
			// Dead visitors are skipped so repeats do not land on them; the lookup expects every
			// visitor to carry an MRCharacter.
			MRCharacter target = visitor.GetComponent<MRCharacter>();
			if( target.IsDead)
				continue;
			
			HitTarget(visitor, atkRatio, HitReason.Skill, true);
			PlayEffectOnce(visitor, Actor.HitEffect2);
			PlaySound(Actor.HitSound);
		}
	}
	
	public void OnDestroy( GameObject[] visitors )
	{
	}
	#endregion
}
