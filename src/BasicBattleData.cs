/*
 * Carries per-hit damage and per-heal amounts together with the odds of turning them critical. A
 * HitInfo takes a damage value, a critical rate and a critical ratio given in percent, and picks
 * its hit type from the attacker's battle type. CalcCritical rolls against the rate and
 * ForceCritical skips the roll; on a critical, both replace damage with a value scaled from
 * normalDamage. HealInfo rolls the same way but scales its own value.
 */
using System;
using UnityEngine;
using Shared;

public struct HitInfo
{
	public HitType hitType;
	public MRCharacter attacker;
	public int damage;
	public bool isCritical;
	public HitReason hitReason;

	public int normalDamage;
	public int critical;
	public float criticalDamageRatio;

	/// <summary>
	/// The ratio arrives as a percentage and is stored as a multiplier, so 150 becomes 1.5.
	/// normalDamage starts at 0, so the caller must set it before a critical is applied, or the
	/// critical damage comes out as 0.
	/// </summary>
	public HitInfo(int damage, bool isCritical, int critialRate, int criticalDamageRatio, MR.BattleType battleType)
	{
		this.damage = damage;
		this.isCritical = isCritical;
		this.attacker = null;
		this.critical = critialRate;
		this.criticalDamageRatio = (float)criticalDamageRatio / 100.0f;
		this.normalDamage = 0;
		this.hitReason = HitReason.Normal;

		// Melee and Tanker become melee hits; Range, Healer and Util become ranged hits; any other
		// battle type falls back to melee.
		switch (battleType)
		{
			case MR.BattleType.Melee:
			case MR.BattleType.Tanker:
				this.hitType = HitType.Melee;
				break;

			case MR.BattleType.Range:
			case MR.BattleType.Healer:
			case MR.BattleType.Util:
				this.hitType = HitType.Range;
				break;
			default:
				this.hitType = HitType.Melee;
				break;
		}
	}

	public void CalcCritical()
	{
		// The int overload of Range yields 0 to 99, and the <= test means a rate of 30 succeeds on
		// 31 of the 100 outcomes, while a rate of 99 or more always succeeds.
		int randResult = UnityEngine.Random.Range(0, 100);
		isCritical = (randResult <= critical) ? true : false;

		if(isCritical == true)
			this.damage = Mathf.FloorToInt(this.normalDamage * this.criticalDamageRatio);
	}

	public void ForceCritical()
	{
		isCritical = true;
		this.damage = Mathf.FloorToInt(this.normalDamage * this.criticalDamageRatio);
	}
}

public struct HealInfo
{
	public HealType type;
	public MRCharacter healer;
	public int value;

	// critical
	public int critical;
	public float criticalDamageRatio;
	public bool isCritical;

	/// <summary>
	/// Only Atk-type heals can crit. Here the ratio is still a percentage, so a value of 200 with a
	/// ratio of 150 becomes floor(200 * 150 / 100) = 300. A failed roll leaves the value unchanged.
	/// </summary>
	public void CalcCritical()
	{
		if(type != HealType.Atk)
			return;

		int randResult = UnityEngine.Random.Range(0, 100);
		isCritical = (randResult <= critical) ? true : false;

		if(isCritical == true)
			this.value = Mathf.FloorToInt((float)this.value * this.criticalDamageRatio / 100f);
	}
}
