/*
 * Delayed fire volume. On begin it plays the hellfire effect on itself, and when destroyed it hits
 * every visitor it is given with Parameters[0] and plays a fire hit effect on each. Entering,
 * leaving and repeats do nothing.
 */
using UnityEngine;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

class FireColumn_Trigger : ActorScript, ITriggerScript
{
	#region ITriggerScript implementation

	public GameObject OwnerObject { set { SetOwner(value); } }
	public Trigger Trigger { get; set; }
	public int[] Parameters { get; set; }

	public bool IsAutoMove { get { return false; } }
	public bool IsDestroyAtMaxVisitor { get { return true; } }
	public float LifeTime { get { return 1.1f; } }
	public int MaxVisitorCount { get { return 0; } }
	public Relation Relation { get { return Relation.Enemy; } }
	public float RepeatTime { get { return 0.0f; } }
	public float DelayTime { get { return 0.0f; } }

	public void OnBegin()
	{

		PlayEffect(Trigger.gameObject, "fx_mt_boss_demon_hellfire_01");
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
	}

	public void OnLeave(GameObject visitor)
	{

	}

	public void OnRepeat(GameObject[] visitors)
	{

	}

	public void OnDestroy(GameObject[] visitors)
	{
		// Damage is applied only here, to the visitors handed to OnDestroy; the entry and repeat
		// hooks deal none.
		int damage =  Parameters [ (int)FireColumn.Index.DamageRatio];

		foreach (GameObject visitor in visitors)
		{
			HitTarget(visitor, damage, HitReason.Skill, true);
			PlayEffect(visitor.gameObject, "fx_common_hit_fire_01");
		}
	}

	#endregion
}
