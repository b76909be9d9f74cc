/*
 * Debuff that lowers the owner's defense ratio by the DefRatio parameter in Begin and adds the
 * same stored amount back in End; for example, DefRatio 20 gives -20 and then +20. Its lifetime is
 * the LifeTime slot.
 */
using UnityEngine;
using Engine = SharedEngine;
using SharedEngine;
using SharedEngine.Tables;
using SharedEngine.Game;
using Shared;

public class TripleAttack_Buff : ActorBuffScript, IBuffScript
{
	public int[] Parameters { get; set; }
	public BuffProperty Property { get; set; }
	public BaseCharacter Caster { set { SetCaster(value); } }
	public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }
	public float GetLifeTime() { return Parameters[(int)Index.LifeTime]; }
	public float GetRepeatTime() { return 0; }
	public bool IsUpdate { get { return false; } }
	public string PropertyName { get { return string.Empty; } }
	/// <summary>
	/// Kept from Begin so End restores exactly what was removed.
	/// </summary>
	public int defRatio;
	
	public enum Index
	{
		DamageRatio,
		LifeTime,
		DefRatio,
	}
	
	public void Begin()
	{
		defRatio = Parameters[(int)Index.DefRatio];
		AddDefRatio(-defRatio);
	}
	public void Repeat()
	{
	}
	public void Update()
	{
	}
	public void End()
	{
		AddDefRatio(defRatio);
	}
	public void Reset()
	{
	}
}
