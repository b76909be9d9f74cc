/*
 * Projectile script that stores its target in OnBegin. When its movement finishes, it plays an
 * explosion effect on that target and spawns a trigger at the target's position, passing on its
 * own parameters. OnDoneMove depends on OnBegin having stored a non-null target.
 */
using UnityEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

public class MultiShot_TargetTrigger_Snow : TargetTriggerScript, ITargetTriggerScript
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
	
	private MRCharacter currentTarget;
	
	public void OnBegin()
	{
		if(null != Target)
			currentTarget = Target;
		
	}
	
	public void OnEnd()
	{
	}
	
	public void OnUpdate()
	{
	}
	
	public void OnDoneMove()
	{
		
		// Takes the target's position at arrival rather than at launch, so the trigger lands where
		// the target has moved to.
		Vector3 pos = currentTarget.transform.position;
		PlayEffectOnce(currentTarget.gameObject, "fx_cm_santading_giftbomb_explo_01");
		CreateTrigger("t_cm_skill_xmas_gift_01", pos, Parameters);
	
	}
	#endregion
}
