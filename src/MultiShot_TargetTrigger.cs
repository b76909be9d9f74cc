/*
 * Reads DamageRatio from the parameter array MultiShot passes to each shot, and hits the target
 * set through TargetObject once OnDoneMove reports the move done. The other callbacks do nothing.
 */
using UnityEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

/// <summary>
/// Projectile that hits its target with DamageRatio when it arrives.
/// </summary>
public class MultiShot_TargetTrigger : TargetTriggerScript, ITargetTriggerScript
{
	#region Implement ITargetTriggerScript
	public int[] Parameters
	{
		get;
		set;
	}
	
	public TargetTrigger TargetTrigger
	{
		get;
		set;
	}
	
	public GameObject OwnerObject
	{
		set { SetOwner(value); }
	}
	
	public GameObject TargetObject
	{
		set { SetTarget(value); }
	}
	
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
		int atkRatio = Parameters[(int)MultiShot.Index.DamageRatio];
		// Each shot hits only its own target.
		HitTarget(Target, atkRatio, HitReason.Skill, true);
	}
	#endregion
}
