/*
 * Buff with no per-tick work that lasts Parameters[0], as passed by ElementalShield. Its only
 * action is clearing the caster's target in End.
 */
using UnityEngine;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

public class ElementalShield_Buff : ActorBuffScript, IBuffScript
{
	#region IBuffScript implementation

	public HitInfo hitInfo;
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
		// Index 0 is ElementalShield.Index.LifeTime: a value of 10 gives a lifetime of 10.
		return Parameters[ (int)ElementalShield.Index.LifeTime ];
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
	}

	public void Repeat()
	{
	}

	public void Update()
	{

	}

	public void End()
	{

		caster.TargetCharacter = null;
	}

	public void Reset()
	{
	}
	#endregion
}
