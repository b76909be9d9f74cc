/*
 * Buff that lasts the value in Parameters[0] given by DeathMark. Begin picks a Character within 30
 * units as the caster's target, plays a mark effect on it and a one-shot effect on the owner. End
 * stops the effects and clears the caster's target.
 */
using UnityEngine;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

public class DeathMark_Buff : ActorBuffScript, IBuffScript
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
		return Parameters [(int)DeathMark.Index.LifeTime];
	}

	public float GetRepeatTime()
	{
		return 0.0f;
	}
	public bool IsUpdate { get { return false;} }
	public string PropertyName { get { return string.Empty; } }
	#endregion

	#region ICoroutine implementation

	public void Begin()
	{
		//타겟이 30미터 내에 존재
		MRCharacter[] enemies = FindEnemies(30f, TargetSort.Distance, true);

		foreach (MRCharacter each in enemies)
		{
			if (each is Character)
			{
				caster.TargetCharacter = each;
			}
		}

		// The mark effect plays only when a target is set; the owner's effect below plays either
		// way.
		if (caster.TargetCharacter != null)
		{
			PlayEffect(caster.TargetCharacter.gameObject, "fx_mt_boss_demon_deathmark_02");
		}
		PlayEffectOnce(Actor.gameObject, "fx_mt_boss_demon_deathmark_03");
	}

	public void Repeat()
	{

	}

	public void Update()
	{

	}

	public void End()
	{
		StopEffect();
		// Clearing the target here drops whichever target Begin or later code left on the caster.
		caster.TargetCharacter = null;
	}

	public void Reset()
	{
	}
	#endregion

}
