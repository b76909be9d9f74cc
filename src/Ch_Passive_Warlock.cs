/*
 * Passive buff that adds Property.parameter1 to the owner's attack ratio in Begin and takes the
 * same amount back in End, so the pair leaves no net change. Lifetime and repeat time both return
 * 0, and IsUpdate is false.
 */
using UnityEngine;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

public class Ch_Passive_Warlock : ActorBuffScript, IBuffScript
{
	#region IBuffScript implementation

	public int[] Parameters
	{
		get;
		set;
	}

	public BuffProperty Property
	{
		get;
		set;
	}

	public BaseCharacter Caster { set { base.SetCaster(value); } }
	public BaseCharacter Subject { set { base.SetOwner(value as MRCharacter); } }

	public float GetLifeTime()
	{
		return 0.0f;
	}

	public float GetRepeatTime()
	{
		return 0.0f;
	}
	public bool IsUpdate { get { return false; } }

	public string PropertyName { get { return string.Empty; } }
	#endregion

	#region ICoroutine implementation

	public void Begin()
	{
		int prop = Property.parameter1;
		AddAtkRatio(prop);
	}

	public void Repeat()
	{
	}

	public void Update()
	{
	}

	public void End()
	{
		int prop = Property.parameter1;
		// Negating the same parameter1 undoes Begin: for example, +15 is added and then -15. This
		// holds only if Property does not change between the two calls.
		AddAtkRatio(-prop);
	}

	public void Reset()
	{
	}
	#endregion
}
