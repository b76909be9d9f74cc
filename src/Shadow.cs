/*
 * Runs a skill where the caster vanishes, reappears past its target and summons two monsters where
 * it stood. Both condition methods require a target within Property.range, and Coroutine plays in
 * timed phases, stopping early if the caster dies during the wind-up or has no target.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;
using SharedEngine.Command;
using SharedEngine.Network;

public class Shadow : ActorScript, ISkillScript
{
	#region Parameters
	public enum Index
	{
		/// <summary>
		/// Positions in Property.parameters that hold the two monster IDs summoned at the end of
		/// Coroutine.
		/// </summary>
		SummonID1 = 0,
		SummonID2 = 1,
	}

	public SkillProperty Property { get; set; }

	public MRCharacter Caster
	{
		set { SetOwner(value); }
	}

	public Skill.Condition GetCondition()
	{
		return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
	}

	public Skill.Condition GetAICondition()
	{
		return GetCondition();
	}

	public int AnimationCount
	{
		get { return 1; }
	}

	public string AnimationName
	{
		get { return Property.animation; }
	}

	public float Duration { get { return 0f; } }
	#endregion

	#region Basis
	public void Begin() {}

	public void Update() {}

	public void End()
	{
		StopEffect();
	}
	#endregion

	public IEnumerator<CoroutinePhase> Coroutine()
	{
		// Captured before any movement, so the summons appear where the caster stood and not where
		// it lands after the warp.
		Vector3 pos = Actor.transform.position;

		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);

		yield return Suspend.Do(Property.startTime);

		if (IsDead())
			yield break;

		MRCharacter currentTarget = Actor.TargetCharacter;
		if (currentTarget == null)
			yield break;
		PlayEffectOnce("fx_cm_skill_ninja_01");
		PlaySound("sfx_pc_ninja_shadowkick_01");

		Actor.SetVisible(false);

		yield return Suspend.Do(0.2f);

		Vector3 direction = (currentTarget.transform.position - Actor.transform.position).normalized;
		// Overshoots along the approach line: with the caster at the origin and the target at
		// (4,0,0), this gives (19,0,0), fifteen units past the target, before GetValidPos is
		// applied.
		Vector3 newPos = currentTarget.transform.position + direction * 15f;
		newPos = GetValidPos(Actor.transform.position, newPos);
		
		Actor.transform.forward = direction;
		
		Actor.NavMeshAgent.Warp(newPos);
		Actor.SetVisible(true);
		
		yield return Suspend.Do(0.1f);

		LookAtTargetAtOnce(currentTarget);
		
		int[] monsterIDs = new int[] { Property.parameters[(int)Index.SummonID1], Property.parameters[(int)Index.SummonID2] };
		
		for (int i = 0; i < monsterIDs.Length; i++)
		{
			SummonMonster(monsterIDs[i], pos, "ai_monster_scoutaround");
		}
	}
}
