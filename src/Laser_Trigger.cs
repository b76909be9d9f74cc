/*
 * Enemy-only beam trigger with a 0.8 lifetime and a 0.5 delay. Each entering enemy takes flat
 * DamageRatio damage, is set to Down for one second, is given a move event along the negative z
 * axis and gets the laser hit effect.
 */
using SharedEngine.Command;
using SharedEngine.Game;
using UnityEngine;
using Relation = SharedEngine.Game.Relation;

class Laser_Trigger : ActorScript, ITriggerScript 
{
	public GameObject OwnerObject { set { SetOwner(value); } }
	public Trigger Trigger { get; set; }
	public int[] Parameters { get; set; }
	public bool IsAutoMove { get { return false; } }
	public bool IsDestroyAtMaxVisitor { get { return false; } }
	public float LifeTime { get { return 0.8f; } }
	public int MaxVisitorCount { get { return 0; } }
	public Relation Relation { get { return Relation.Enemy; } }
	public float RepeatTime { get { return 0; } }
	public float DelayTime { get { return 0.5f; } }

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
	}

	public void OnEnter(GameObject visitor)
	{
		int damage = Parameters[(int)Laser.Index.DamageRatio];
		// The vector ends up (0, 0, -1); the strength and timing of the push come from the
		// arguments to CreateMoveEvent.
		Vector3 distance = Vector3.zero;
		
		distance.z = -1;
		
		HitTarget(visitor, damage, HitReason.Skill, true);
		// Here the action is set before the down time, the reverse of the order in the paladin
		// triggers.
		SetTargetAction(visitor, "Down");
		SetTargetDownTime(visitor, 1.0f);
		// GameObject.gameObject returns the same object, so this is the visitor itself.
		CreateMoveEvent(visitor.gameObject, distance, 10f, 0.5f, 0);
		PlayEffectOnce(visitor, "fx_pc_launcher_laser_hit_01");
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
