/*
 * Enemy trigger lasting a fixed 1 second that adds NamyWater_Buff and a hit on entry, then hits
 * every living visitor again every 0.2 seconds. Only damage and the buff settings come from the
 * parameters; the timings ignore them.
 */
using UnityEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

class NamyWater_Trigger : ActorScript, ITriggerScript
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
		get { return 1.0f; }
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
		get { return 0.2f; }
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
		int atkRatio = Parameters[(int)NamyWater.Index.AtkRatio];
		
		// The buff is added on every entry, so a visitor that leaves and comes back gets it again;
		// how repeated buffs combine is up to AddBuff.
		AddBuff(visitor, "NamyWater_Buff", Parameters);
		HitTarget(visitor, atkRatio, HitReason.Skill, true);
		PlayEffectOnce(visitor, Actor.HitEffect2);
		PlaySound(Actor.HitSound);
	}
	
	public void OnLeave( GameObject visitor )
	{
	}
	
	public void OnRepeat( GameObject[] visitors )
	{
		if( visitors.Length == 0 )
			return;
		
		int atkRatio = Parameters[(int)NamyWater.Index.AtkRatio];
		
		foreach(GameObject visitor in visitors)
		{
			MRCharacter target = visitor.GetComponent<MRCharacter>();
			// Dead visitors are skipped on repeats; every visitor is expected to have an
			// MRCharacter component.
			if( target.IsDead )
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
