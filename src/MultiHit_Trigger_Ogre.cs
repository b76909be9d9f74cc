/*
 * Variant of the MultiHit trigger in which every hit also starts a move event on the visitor along
 * negative z. Entry uses 2.0 as the move amount, each repeat uses the Distance parameter, and
 * destruction uses twice Distance together with a last hit on every living visitor still inside.
 * Damage, lifetime and repeat interval follow MultiHit's parameter layout and tenths-of-a-second
 * scale.
 */
using UnityEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

class MultiHit_Trigger_Ogre : ActorScript, ITriggerScript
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
		get { return (float)Parameters[(int)MultiHit.Index.RefeatTime] / 10; }
	}
	
	public float DelayTime
	{
		get { return 0; }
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
	
	public void OnEnter( GameObject visitor )
	{
		int atkRatio = Parameters[(int)MultiHit.Index.DamageRatio];
		
		Vector3 vec = Vector3.zero;
		// The same (0, 0, -1) vector is built in all three handlers; only the amount passed beside
		// it changes.
		vec.z = -1.0f;

		HitTarget(visitor, atkRatio, HitReason.Skill, true);
		PlayEffectOnce(visitor, Actor.HitEffect2);
		PlaySound(Actor.HitSound);
		CreateMoveEvent(visitor.gameObject, vec, 2.0f, 0.2f, 0);
	}
	
	public void OnLeave( GameObject visitor )
	{
	}
	
	public void OnRepeat( GameObject[] visitors )
	{
		if( visitors.Length == 0)
			return;
		
		int atkRatio = Parameters[(int)MultiHit.Index.DamageRatio];
		// Repeats take the amount from the Distance parameter, while entry uses a fixed 2.0.
		int distance = Parameters[(int)MultiHit.Index.Distance];	
		Vector3 vec = Vector3.zero;
		vec.z = -1.0f;
	
		foreach(GameObject visitor in visitors)
		{
			MRCharacter target = visitor.GetComponent<MRCharacter>();
			// Dead visitors are skipped, so they are neither hit nor moved.
			if( target.IsDead)
				continue;
			
			HitTarget(visitor, atkRatio, HitReason.Skill, true);
			CreateMoveEvent(visitor.gameObject, vec, distance, 0.2f, 0.0f);
			PlayEffectOnce(visitor, Actor.HitEffect2);
			PlaySound(Actor.HitSound);
		}
	}
	
	
	public void OnDestroy( GameObject[] visitors )
	{
		if( visitors.Length == 0)
			return;
		
		int atkRatio = Parameters[(int)MultiHit.Index.DamageRatio];
		// Worked example: Distance 3 gives 6 here, twice the per-repeat amount, for the final hit
		// at destruction.
		int distance = Parameters[(int)MultiHit.Index.Distance] * 2;
		
		Vector3 vec = Vector3.zero;
		vec.z = -1.0f;
	
		foreach(GameObject visitor in visitors)
		{
			MRCharacter target = visitor.GetComponent<MRCharacter>();
			if( target.IsDead)
				continue;
			
			HitTarget(visitor, atkRatio, HitReason.Skill, true);
			CreateMoveEvent(visitor.gameObject, vec, distance, 0.2f, 0.0f);
			PlayEffectOnce(visitor, Actor.HitEffect2);
			PlaySound(Actor.HitSound);
		}
	}
	#endregion
}
