/*
 * Damage-absorbing buff whose pool is kept in the owner's DynamicProperty under "Shield". Begin
 * fills the pool from the caster's Def and registers a hit observer that drains it against
 * incoming damage. Reset refills the pool, and End zeroes it and removes the observer. The buff's
 * life time comes from the LifeTime parameter.
 */
#define Editor

using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;
using System.Diagnostics;

public class HolyShield_Buff : ActorBuffScript, IBuffScript
{
	public BaseCharacter Caster{ set { SetCaster(value); } }
	public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }
	public BuffProperty Property{ get; set; }
	public int[] Parameters{ get; set; }
	public float GetLifeTime(){ return Parameters[(int)HolyShield.Index.LifeTime]; }
	public float GetRepeatTime() { return 0; }
	public bool IsUpdate { get { return false; } }
	public string PropertyName { get { return "Shield"; } }

	public void Begin()
	{
		// The caster's Def is used, not the owner's; for example, Def 50 with Shield 4 stores 200.
		Actor.DynamicProperty[PropertyName] = caster.Status.Def * Parameters[(int)HolyShield.Index.Shield];

		AddHitObserver(ObserveHitInfo);
	}
	
	public void Repeat()
	{
	}
	
	public void Update()
	{
	}

	public void End()
	{
		Actor.DynamicProperty[PropertyName] = 0;
		RemoveHitObserver(ObserveHitInfo);
	}

	/// <summary>
	/// Trace from 200: a 150 hit leaves 50 shield and 0 damage; a following 80 hit empties the
	/// shield and passes 30 damage through.
	/// </summary>
	public void ObserveHitInfo(ref HitInfo hitInfo)
	{
		int shield = Actor.DynamicProperty[PropertyName];

		// A hit equal to the shield takes the else branch and leaves both shield and damage at 0.
		if(shield < hitInfo.damage)
		{
			ShowShield(shield);
			Actor.DynamicProperty[PropertyName] = 0;
			
			hitInfo.damage -= shield;
		}
		else
		{
			ShowShield(hitInfo.damage);
			
			shield -= hitInfo.damage;
			Actor.DynamicProperty[PropertyName] = shield;
			hitInfo.damage = 0;
		}
	}
	
	/// <summary>
	/// Editor is defined at the top of this file, so calls are compiled in; removing that define
	/// drops every ShowShield call and its absorb effect.
	/// </summary>
	[Conditional("Editor")]
	void ShowShield(int value)
	{
		PlayEffectOnce("fx_common_text_absorb_01");
	}

	/// <summary>
	/// Refills the pool to its full value without registering the observer again, so it relies on
	/// Begin having run.
	/// </summary>
	public void Reset()
	{
		Actor.DynamicProperty[PropertyName] = caster.Status.Def * Parameters[(int)HolyShield.Index.Shield];
	}
}
