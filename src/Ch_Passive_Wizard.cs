/*
 * Passive buff that adds Property.parameter1 to attack ratio and Property.parameter2 to critical
 * damage in Begin, then subtracts both in End. It reads the BuffProperty fields, not the
 * Parameters array.
 */
using UnityEngine;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

public class Ch_Passive_Wizard : ActorBuffScript, IBuffScript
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
		int prop2 = Property.parameter2;
		AddAtkRatio(prop);
		AddCriticalDamage(prop2);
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
		int prop2 = Property.parameter2;
		// Both stats are reversed with the values read now: for parameter1 10 and parameter2 25,
		// End applies -10 and -25, matching Begin only if Property is unchanged.
		AddAtkRatio(-prop);
		AddCriticalDamage(-prop2);
	}

	public void Reset()
	{
	}
	#endregion
}
