/*
 * Shares MultiShot's parameter layout. When the shot finishes moving, OnDoneMove hits the target
 * set through TargetObject with DamageRatio, then hands the whole parameter array to
 * MultiShotAttackDown_Buff.
 */
using UnityEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

/// <summary>
/// Projectile that hits its target and then applies MultiShotAttackDown_Buff.
/// </summary>
public class OloMultiShot_TargetTrigger : TargetTriggerScript,  ITargetTriggerScript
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
		
		HitTarget(Target, atkRatio, HitReason.Skill, true);
		
		// Runs after HitTarget in the same call, so each arriving shot both hits and buffs.
		AddBuff(Target, "MultiShotAttackDown_Buff", Parameters);
	}
	#endregion
}
