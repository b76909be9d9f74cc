/*
 * Damage volume for the breath skill that lives a fixed 1 s. It hits each enemy on entry with the
 * value at Breath.Index.DamageRatio and plays a fire hit effect on it; every other hook is empty.
 */
using UnityEngine;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

class Breath_Trigger : ActorScript, ITriggerScript
{
	#region ITriggerScript implementation

	public GameObject OwnerObject { set { SetOwner(value); } }
	public Trigger Trigger { get; set; }
	public int[] Parameters { get; set; }

	public bool IsAutoMove { get { return false; } }
	public bool IsDestroyAtMaxVisitor { get { return false; } }
	public float LifeTime { get { return 1.0f; } }
	public int MaxVisitorCount { get { return 0; } }
	public Relation Relation { get { return Relation.Enemy; } }
	public float RepeatTime { get { return 0.0f; } }
	public float DelayTime { get { return 0.0f; } }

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
		// Damage is read on each entry from Parameters[0], the same array Breath passed to
		// CreateTrigger, so an empty array would throw here.
		int damage = Parameters[ (int)Breath.Index.DamageRatio ];

		HitTarget(visitor, damage, HitReason.Skill, true);
		PlayEffectOnce(visitor, "fx_common_hit_fire_01");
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

	#endregion
}
