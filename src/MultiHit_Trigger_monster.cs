/*
 * Runs a repeating damage zone that reads DamageRatio, LifeTime and RefeatTime from the MultiHit
 * parameter layout. On each tick OnRepeat starts the zone effect on the trigger object, then hits
 * every living visitor with DamageRatio and plays the caster's hit effect and sound on it. Nothing
 * happens on entry, leave or destroy, and OnEnd stops the effects.
 */
using UnityEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

/// <summary>
/// Monster variant of the repeat-only zone; it starts the zone effect with PlayEffect rather than
/// PlayEffectOnce.
/// </summary>
class MultiHit_Trigger_monster : ActorScript, ITriggerScript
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
		// Divided by 10 as a float, so a parameter of 8 gives a tick every 0.8 s.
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
	}
	
	public void OnLeave( GameObject visitor )
	{
	}
	
	public void OnRepeat( GameObject[] visitors )
	{
		int atkRatio = Parameters[(int)MultiHit.Index.DamageRatio];
		
		// Called on every tick, including ticks with no visitors.
		PlayEffect(Trigger.gameObject, "fx_mt_skill_magicianwind_02");
	
		foreach(GameObject visitor in visitors)
		{
			MRCharacter target = visitor.GetComponent<MRCharacter>();
			// Dead visitors get no hit, effect or sound.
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
