/*
 * Moving hit volume for the dash. On start it pushes the owner forward, each update it snaps
 * itself to the owner's position, and on each 0.1 s repeat it damages every living enemy inside.
 * Its 0.5 s life matches the 0.5 passed to the move event.
 */
using UnityEngine;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

class DashAttack_Trigger : ActorScript, ITriggerScript
{
	#region ITriggerScript implementation

	public GameObject OwnerObject { set { SetOwner(value); } }
	public Trigger Trigger { get; set; }
	public int[] Parameters { get; set; }

	public bool IsAutoMove { get { return false; } }
	public bool IsDestroyAtMaxVisitor { get { return false; } }
	public float LifeTime { get { return 0.5f; } }
	public int MaxVisitorCount { get { return 0; } }
	public Relation Relation { get { return Relation.Enemy; } }
	public float RepeatTime { get { return 0.1f; } }
	public float DelayTime { get { return 0.0f; } }

	public void OnBegin()
	{
	}

	public void OnStart()
	{
		CreateMoveEvent(Vector3.forward, 15f, 0.5f);
		PlaySound("sfx_pc_knight_tornado_01");
		PlayEffectOnce("fx_mt_boss_hulkbug_dashattackt_01");

	}

	public void OnUpdate()
	{
		// Without this the volume would stay at its spawn point while the owner dashes away.
		this.Trigger.transform.position = Actor.transform.position;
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
		if(0 == visitors.Length)
		{
			return;
		}

		int damage = Parameters[ (int)DashAttack.Index.DamageRatio ];
		foreach (GameObject visitor in visitors)
		{
			MRCharacter enemy =visitor.GetComponent<MRCharacter>();

			// Dead visitors are skipped, so a corpse still inside the volume takes no further hits
			// on later repeats.
			if(enemy.IsDead)
			{
				continue;
			}

			HitTarget(enemy, damage, HitReason.Skill, true);

		}
	}

	public void OnDestroy(GameObject[] visitors)
	{
	}

	#endregion
}
