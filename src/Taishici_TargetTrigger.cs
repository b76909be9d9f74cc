/*
 * Target trigger that does nothing until its move finishes, then hits its target once with
 * Parameters[0], the DamageRatio slot of Taishici.Index. If the target is gone by then, it does
 * nothing.
 */
using UnityEngine;
using Engine = SharedEngine;
using SharedEngine;
using SharedEngine.Game;
using Shared;

public class Taishici_TargetTrigger : TargetTriggerScript, ITargetTriggerScript
{
	public int[] Parameters { get; set; }
	public TargetTrigger TargetTrigger { get; set; }

	public GameObject OwnerObject { set { SetOwner(value); } }
	public GameObject TargetObject { set { SetTarget(value); } }

	public void OnBegin()
	{
	}
	public void OnEnd()
	{
	}
	public void OnUpdate()
	{
	}
	public void OnDoneMove()
	{
		if (null == Target)
		{
			return;
		}
		int damageRatio = Parameters[0];
		HitTarget(Target, damageRatio, HitReason.Skill);
	}
}
