/*
 * Buff that cancels all damage to its owner for Parameters[0] seconds. It sets the damage of every
 * observed hit to zero. The observer is added in Begin and removed in End, so immunity lasts for
 * the buff's lifetime.
 */
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using Shared;
using UnityEngine;


public class DiamondSkin_Buff : ActorBuffScript, IBuffScript
{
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

	public BaseCharacter Caster
	{
		set
		{
			base.SetCaster(value);
		}
	}

	public BaseCharacter Subject
	{
		set
		{
			base.SetOwner(value as MRCharacter);
		}
	}

	public float GetLifeTime()
	{
		return (float)this.Parameters[0];
	}

	public float GetRepeatTime()
	{
		return 0f;
	}

	public bool IsUpdate
	{
		get
		{
			return false;
		}
	}

	public string PropertyName
	{
		get
		{
			return string.Empty;
		}
	}

	public void Begin()
	{
		base.AddHitObserver(new HitObserver(this.ObserveHitInfo));
	}

	public void Repeat()
	{
	}

	public void Update()
	{
	}

	public void End()
	{
		base.RemoveHitObserver(new HitObserver(this.ObserveHitInfo));
	}

	public void ObserveHitInfo(ref HitInfo hitInfo)
	{
		// hitInfo is passed by ref, so the zero is written into the caller's HitInfo rather than
		// into a copy.
		hitInfo.damage = 0;
	}

	public void Reset()
	{
	}
}
