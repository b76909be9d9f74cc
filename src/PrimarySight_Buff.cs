/*
 * Timed buff lasting Parameters[0]. It adds Parameters[1] to the owner's critical value in Begin
 * and subtracts the same amount in End, with no repeats or per-frame updates.
 */
using UnityEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

public class PrimarySight_Buff: ActorBuffScript, IBuffScript {
	//Parameters
	//0: 지속 시간
	//1: 추가 치명타 확률
	
	public int[] Parameters {
		get;
		set;
	}

	public BuffProperty Property {
		get;
		set;
	}

	public BaseCharacter Caster {
		set { SetCaster(value); }
	}

	public BaseCharacter Subject {
		set { SetOwner(value as MRCharacter); }
	}

	public float GetLifeTime() {
		return Parameters[0];
	}

	public float GetRepeatTime() {
		return 0;
	}

	public bool IsUpdate {
		get { return false; }
	}
	
	public string PropertyName {
		get { return string.Empty; }
	}

	public void Begin() {
		int critical = Parameters[1];
		AddCritical(critical);
	}

	public void Repeat() {
	}
	
	public void Update() {
	}
	
	public void End() {
		// Reads the parameter again instead of storing it, so the array must still hold the Begin
		// value for the bonus to cancel.
		int critical = Parameters[1];
		AddCritical(-critical);
	}

	public void Reset() {
	}
}
