/*
 * Begin adds the DefRatio parameter, read through WaterShield.Index, to the owner through AddDef,
 * and End subtracts the same stored value. The lifetime is the LifeTime slot of that Index,
 * matching the array the WaterShield skill passes in.
 */
using UnityEngine;
using Engine = SharedEngine;
using SharedEngine;
using SharedEngine.Tables;
using SharedEngine.Game;
using Shared;

public class WaterShield_Buff : ActorBuffScript, IBuffScript
{
	public int[] Parameters { get; set; }
	public BuffProperty Property { get; set; }
	public BaseCharacter Caster { set { SetCaster(value); } }
	public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }
	public float GetLifeTime() { return Parameters[(int)WaterShield.Index.LifeTime]; }
	public float GetRepeatTime() { return 0; }
	public bool IsUpdate { get { return false; } }
	public string PropertyName { get { return string.Empty; } }
	public int defRatio;

	public void Begin()
	{
		defRatio = Parameters[(int)WaterShield.Index.DefRatio];
		AddDef(defRatio);
	}
	public void Repeat()
	{
	}
	public void Update()
	{
	}
	public void End()
	{
		AddDef(-defRatio);
	}
	public void Reset()
	{
	}
}
