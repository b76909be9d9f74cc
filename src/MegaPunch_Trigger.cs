/*
 * Two triggers that affect enemies only. MegaPunch_Trigger lives 0.1 and, when an enemy enters it,
 * hits that enemy, pushes it and sets it down. Meteor_Trigger takes its lifetime and repeat
 * interval from Parameters[0] and Parameters[1], and on each repeat it damages every living
 * visitor by Parameters[3]. For MegaPunch_Trigger, Parameters is the skill's array indexed by
 * MegaPunch.Index.
 */
using UnityEngine;
using SharedEngine.Game;

class MegaPunch_Trigger : ActorScript, ITriggerScript
{
	public GameObject OwnerObject
	{
		set { SetOwner(value); }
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
		get { return true; }
	}
	
	public float LifeTime
	{
		get { return 0.1f; }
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
		get { return 0; }
	}
	
	public float DelayTime
	{
		get { return 0; }
	}
	
	public void OnBegin()
	{
		MRUtil.ShakeCamera("strong");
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
		// Damage is the raw DamageRatio slot value, passed straight to HitTarget.
		int damages = Parameters[(int)MegaPunch.Index.DamageRatio];
		var distanceDir = UnityEngine.Vector3.zero;
		// Sets the push direction for the move event below to (0, 0, -1).
		distanceDir.z = 0 - 1;
		HitTarget(visitor, damages, HitReason.Skill);

		PlayEffectOnce(visitor, "fx_pc_mechanic_terret_hit_01");
		CreateMoveEvent(visitor.gameObject, distanceDir, 8.0f, 0.3f, 0);
		SetTargetDownTime(visitor, 0.5f);
		SetTargetAction(visitor, "Down");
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

class Meteor_Trigger : ActorScript, ITriggerScript
{
	public GameObject OwnerObject
	{
		set { SetOwner(value); }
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
		get { return true; }
	}
	
	/// <summary>
	/// Lifetime and repeat interval come from the first two parameter slots; for example, {5, 1,
	/// ...} gives a lifetime of 5 with a repeat every 1.
	/// </summary>
	public float LifeTime
	{
		get { return Parameters[0]; }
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
		get { return Parameters[1]; }
	}
	
	public float DelayTime
	{
		get { return 0; }
	}
	
	public void OnBegin()
	{
		PlayEffect(Trigger.gameObject, "fx_pc_warlock_meteor_01");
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
	}
	
	public void OnLeave(GameObject visitor)
	{
	}
	
	public void OnRepeat(GameObject[] visitors)
	{
		// When a repeat tick finds no visitors, the camera shake and damage are skipped.
		if (visitors.Length == 0)
			return;

		int damages = Parameters[3];
		MRUtil.ShakeCamera("strong");

		foreach (var visitor in visitors)
		{
			var hero = visitor.GetComponent<MRCharacter>();
			// Visitors that are already dead are skipped, so they take no hit and produce no
			// effect or sound.
			if (hero.IsDead)
				continue;

			HitTarget(visitor, damages, HitReason.Skill);

			PlayEffectOnce(visitor, "fx_pc_warlock_normal_hit_01");
			PlaySound("sfx_common_hit_fire_01");
		}
	}
	
	public void OnDestroy(GameObject[] visitors)
	{
	}

}
