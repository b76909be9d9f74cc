/*
 * Lingering enemy-only damage zone whose life and repeat times come from the parameters in tenths
 * of a second. It deals flat DamageRatio damage to each enemy on entry. On every repeat it hits
 * each listed visitor again unless that visitor is dead. It is not destroyed by visitor count, and
 * it stops its effect when it ends.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;
using Relation = SharedEngine.Game.Relation;

class JumpShot_Trigger : ActorScript, ITriggerScript 
{
	public GameObject OwnerObject { set { SetOwner(value); } }
	public Trigger Trigger { get; set; }
	public int[] Parameters { get; set; }
	public bool IsAutoMove { get { return false; } }
	public bool IsDestroyAtMaxVisitor { get { return false; } }
	/// <summary>
	/// Tenths of a second; for example, LifeTime 30 gives 3.0 seconds.
	/// </summary>
	public float LifeTime { get { return Parameters[(int)JumpShot.Index.LifeTime] / 10.0f; } }
	public int MaxVisitorCount { get { return 0; } }
	public Relation Relation { get { return Relation.Enemy; } }
	/// <summary>
	/// For example, RefeatTime 5 gives a repeat every 0.5 seconds.
	/// </summary>
	public float RepeatTime { get { return Parameters[(int)JumpShot.Index.RefeatTime] / 10.0f; } }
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
		// The parameter is used directly as damage and is not scaled by a stat as in the paladin
		// triggers.
		int damage = Parameters[(int)JumpShot.Index.DamageRatio];
	
		HitTarget(visitor, damage, HitReason.Skill, true);
		
		PlayEffectOnce(visitor, Actor.HitEffect2);
		PlaySound(Actor.HitSound);
	}

	public void OnLeave(GameObject visitor)
	{

	}

	public void OnRepeat(GameObject[] visitors)
	{
		// With no visitors, nothing is hit and no sound plays.
		if(visitors.Length == 0)
			return;
			
		int damage = Parameters[(int)JumpShot.Index.DamageRatio];
		
		foreach(GameObject visitor in visitors)
		{
			// Each visitor must carry an MRCharacter component, because the dead check below reads
			// it.
			MRCharacter behaviour = visitor.GetComponent<MRCharacter>();
			
			// Dead visitors still in the zone are skipped, so no hit, effect or sound is spent on
			// them.
			if(behaviour.IsDead == true)
				continue;
			
			HitTarget(visitor, damage, HitReason.Skill, true);
			PlayEffectOnce(visitor, Actor.HitEffect2);
			PlaySound(Actor.HitSound);
		}
	}

	public void OnDestroy(GameObject[] visitors)
	{

	}
}
