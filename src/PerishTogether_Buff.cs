/*
 * Timed buff that lasts Parameters[0] and never repeats or updates per frame. Begin starts three
 * effects, adds Parameters[2] to the owner's attack ratio and takes Parameters[1] from its HP
 * ratio. End removes only the attack bonus and stops the effects.
 */
using UnityEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

public class PerishTogether_Buff: ActorBuffScript, IBuffScript {
	//Parameters
	//0: Time
	//1: HP
	//2: Attack
	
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
		int atkRatio = Parameters[2];
		int hpRatio = Parameters[1];
		
		PlayEffect("fx_pc_assassin_perishtogether_b_01");
		PlayEffect("fx_pc_assassin_perishtogether_l_01");
		PlayEffect("fx_pc_assassin_perishtogether_r_01");
		
		AddAtkRatio(atkRatio);
		// Negated so the HP ratio drops by hpRatio; End does not add it back.
		AddHPRatio(-hpRatio);
	}

	public void Repeat() {
	}
	
	public void Update() {
	}
	
	public void End() {
		int atkRatio = Parameters[2];
		// Undoes exactly the amount Begin added, so the parameter must hold the same value at both
		// calls or the attack ratio drifts.
		AddAtkRatio(-atkRatio);
		StopEffect();
	}

	public void Reset() {
	}
}
