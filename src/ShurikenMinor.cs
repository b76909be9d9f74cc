/*
 * Runs a shuriken skill that first blinks the caster back out of melee range when the target is
 * close. The target is read once at the start and reused after the startTime wait. Each path past
 * the IsDead check ends with CreateTargetTrigger receiving the whole parameter array, so
 * TargetCount and DamageRatio must sit at the positions Index names.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;
using SharedEngine.Command;
using SharedEngine.Network;

public class ShurikenMinor : ActorScript, ISkillScript
{
	#region Parameters
	public enum Index
	{
		TargetCount = 0,
		DamageRatio = 1,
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
		get { return "skill"; }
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
		MRCharacter currentTarget = Actor.TargetCharacter;
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);

		LookAtTarget();

		yield return Suspend.Do(Property.startTime);

		PlayEffectOnce(Property.castingFX2);
		PlaySound(Property.voiceSFX);

		if (IsDead())
			yield break;

		float distance = (Actor.transform.position - currentTarget.transform.position).magnitude;

		// Under five units, the caster hides, warps and then fires; otherwise it fires at once.
		// With the caster at the origin and the target at (3,0,0), direction is (1,0,0) and the
		// new spot is (-7,0,0), ten units from the target on the caster's own side.
		if(distance < 5f)
		{
			PlayEffectOnce("fx_cm_skill_ninja_01");
			PlaySound("sfx_pc_ninja_shadowkick_01");

			Actor.SetVisible(false);

			yield return Suspend.Do(0.2f);

			Vector3 direction = (currentTarget.transform.position - Actor.transform.position).normalized;
			Vector3 newPos = currentTarget.transform.position - direction * 10f;
			newPos = GetValidPos(Actor.transform.position, newPos);
			
			Actor.transform.forward = direction;
			
			Actor.NavMeshAgent.Warp(newPos);
			Actor.SetVisible(true);

			yield return Suspend.Do(0.2f);

			CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);
			
			yield return Suspend.Do(0.1f);
		}
		else
		{
			CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);
		}
	}
}
