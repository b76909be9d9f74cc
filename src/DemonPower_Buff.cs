/*
 * Buff that, for the value in Parameters[1], retags its owner as Monster, clears its targets and
 * switches it to the scout-around AI. End restores the tag and AI name saved in Begin. Update
 * counts lifeTime down and runs End early if the caster dies.
 */
using UnityEngine;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;

public class DemonPower_Buff : ActorBuffScript, IBuffScript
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
		return Parameters[ (int)DemonPower.Index.BuffLifeTime ];
	}

	public float GetRepeatTime()
	{
		return 0.0f;
	}
	public bool IsUpdate { get { return true; } }
	public string PropertyName { get { return string.Empty; } }
	#endregion

	#region ICoroutine implementation

	private float lifeTime;
	string prevTag =string.Empty;
	string prevAIName = string.Empty;

	public void Begin()
	{
		// These must be saved before the lines below change them, because End restores exactly
		// these values.
		prevTag = Actor.tag;
		prevAIName = Actor.AIStateManager.Current.name;

		Actor.tag = "Monster";
		Actor.ResetAttackerTarget();
		Actor.TargetCharacter = null;
		Actor.ActionStateManager.SetAIStateManager("ai_monster_scoutaround");

		lifeTime =  Parameters[(int)DemonPower.Index.BuffLifeTime];
	}

	public void Repeat()
	{
	}

	public void Update()
	{
		lifeTime -= Time.deltaTime;

		// Once lifeTime reaches zero the caster is no longer checked. Setting it to 0 after the
		// early End keeps this branch from running End again.
		if(0 >= lifeTime)
		{
			return;
		}

		MRCharacter cast = caster;

		if(cast.IsDead)
		{
			End();
			lifeTime = 0;
		}



	}

	public void End()
	{
		Actor.tag = prevTag;
		Actor.ResetAttackerTarget();
		Actor.TargetCharacter = null;
		Actor.ActionStateManager.SetAIStateManager(prevAIName);
	}

	public void Reset()
	{
	}
	#endregion

}
