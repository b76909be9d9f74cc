/*
 * Registers ObserveHitInfo as a hit observer in Begin and removes it in End. The observer sets
 * damage to zero on each observed hit through its ref parameter, so the change reaches the
 * caller's HitInfo. The lifetime comes from the BuffLifeTime slot of VitaUnbeatable.Index.
 */
using UnityEngine;
using Engine = SharedEngine;
using SharedEngine;
using SharedEngine.Tables;
using SharedEngine.Game;
using Shared;

public class VitaUnbeatable_Buff : ActorBuffScript, IBuffScript
{
	public int[] Parameters { get; set; }
	public BuffProperty Property { get; set; }
	public BaseCharacter Caster { set { SetCaster(value); } }
	public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }
	public float GetLifeTime() { return Parameters[(int)VitaUnbeatable.Index.BuffLifeTime]; }
	public float GetRepeatTime() { return 0; }
	public bool IsUpdate { get { return false; } }
	public string PropertyName { get { return string.Empty; } }

	public HitInfo hitInfo;

	public void Begin()
	{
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
		RemoveHitObserver(ObserveHitInfo);
	}
	public void ObserveHitInfo(ref HitInfo hitInfo)
	{
		hitInfo.damage = 0;
	}
	public void Reset()
	{
	}
}
