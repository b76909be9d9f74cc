/*
 * Short-lived enemy trigger, lasting 0.2 seconds, that acts only on entry. It hits the visitor
 * with DamageRatio from MultiShot's parameter layout, plays the actor's hit effect, switches the
 * visitor to its Down action and starts a move event along negative z. Repeats and destruction do
 * nothing.
 */
using UnityEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

class MultiShot_Trigger : ActorScript, ITriggerScript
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
		get { return 0.2f; }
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
		get { return 0.0f; }
	}
	
	public float DelayTime
	{
		get { return 0.0f; }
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
		int atkRatio = Parameters[(int)MultiShot.Index.DamageRatio];
		
		Vector3 vec = Vector3.zero;
		vec.z = -1.0f;

		HitTarget(visitor, atkRatio, HitReason.Skill, true);
		// This call passes no visitor, unlike the other triggers, which play the hit effect on the
		// visitor.
		PlayEffectOnce(Actor.HitEffect2);
		
		SetTargetAction(visitor, "Down");
		// Every visitor gets the same fixed move of 2.0 along negative z; no parameter controls
		// it.
		CreateMoveEvent(visitor.gameObject, vec, 2.0f, 0.2f, 0);
	}
	
	public void OnLeave( GameObject visitor )
	{
	}
	
	public void OnRepeat( GameObject[] visitors )
	{
	}
	
	public void OnDestroy( GameObject[] visitors )
	{
	}
	#endregion
}
