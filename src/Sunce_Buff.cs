/*
 * In Begin, the buff reads speed, attack and defense values from Parameters, applies them to the
 * owner and then calls ApplyAttackSpeed. End applies the negatives of the stored values and calls
 * ApplyAttackSpeed again, returning the stats to where they started. Lifetime comes from slot 0.
 */
using UnityEngine;
using Engine = SharedEngine;
using SharedEngine;
using SharedEngine.Tables;
using SharedEngine.Game;
using Shared;

public class Sunce_Buff : ActorBuffScript, IBuffScript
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
	/// These are copied from Parameters in Begin, so End reverses exactly the amounts that were
	/// added.
	/// </summary>
	public int speedRatio;
	public int atkRatio;
	public int defAdd;
	
	public enum Index
	{
		LifeTime,
		SpeedRatio,
		AtkRatio,
		DefAdd,
	}
	
	public void Begin()
	{
		speedRatio = Parameters[(int)Index.SpeedRatio];
		atkRatio = Parameters[(int)Index.AtkRatio];
		defAdd = Parameters[(int)Index.DefAdd];
		AddAtkRatio(atkRatio);
		AddAtkSpeedRatio(speedRatio);
		AddDef(defAdd);
		ApplyAttackSpeed();
	}
	public void Repeat()
	{
	}
	public void Update()
	{
	}
	public void End()
	{
		AddAtkRatio(-atkRatio);
		AddAtkSpeedRatio(-speedRatio);
		AddDef(-defAdd);
		ApplyAttackSpeed();
	}
	public void Reset()
	{
	}
}
