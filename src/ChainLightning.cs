/*
 * Skill that hits the current target and up to TargetCount-1 nearby enemies with lightning in two
 * waves. Targets are chosen before the startTime wait: the main target first, then enemies sorted
 * by distance from it, with the main target excluded. After the wait, a line effect is drawn from
 * the caster through every target. Each target is turned toward the caster, takes half of
 * parameters[1] and is pushed. A quarter second later, each takes the second half.
 */
using System;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using Shared;
using UnityEngine;


public class ChainLightning : ActorScript, ISkillScript
{
	public enum Index
	{
		TargetCount,
		DamageRatio
	}

	public ChainLightning()
	{
	}

	public Skill.Condition GetCondition()
	{
		return (this.IsTargetInRange(this.Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget);
	}

	public Skill.Condition GetAICondition()
	{
		return this.GetCondition();
	}

	public SkillProperty Property
	{
		get;
		set;
	}

	public MRCharacter Caster
	{
		set
		{
			base.SetOwner(value);
		}
	}

	public int AnimationCount
	{
		get
		{
			return 1;
		}
	}

	public string AnimationName
	{
		get
		{
			return this.Property.animation;
		}
	}

	public float Duration
	{
		get
		{
			return 0f;
		}
	}

	public void Begin()
	{
	}

	public void Update()
	{
	}

	public void End()
	{
		base.StopEffect();
	}

	public IEnumerator<CoroutinePhase> Coroutine()
	{
		base.PlayEffectOnce(this.Property.castingFX);
		base.PlaySound(this.Property.castingSFX);
		base.PlaySound(this.Property.applySFX);
		base.LookAtTarget();
		int count = this.Property.parameters[0];
		int damageRatio = this.Property.parameters[1];
		List<MRCharacter> targets = new List<MRCharacter>();
		targets.Add(base.Actor.TargetCharacter);
		// The search is centred on the target's position, not the caster's, and uses
		// Property.range. Passing count - 1 leaves room for the main target; with TargetCount 4,
		// up to three extra enemies are added.
		MRCharacter[] enemies = base.FindEnemies(this.Property.range, TargetSort.Distance, base.Actor.TargetCharacter.transform.position, true, count - 1, new MRCharacter[]
		{
			base.Actor.TargetCharacter
		});
		if (enemies.Length > 0)
		{
			targets.AddRange(enemies);
		}
		yield return Suspend.Do(this.Property.startTime);
		base.PlayEffectOnce(this.Property.castingFX2);
		base.PlaySound(this.Property.voiceSFX);
		base.PlayEffectOnce(this.Property.applyFX);
		if (base.IsDead())
		{
			yield break;
		}
		// Targets are fixed at cast time, so a target that moved during startTime is still struck
		// at its CenterFXNode.
		Transform[] targetTransforms = new Transform[targets.Count];
		for (int i = 0; i < targets.Count; i++)
		{
			targetTransforms[i] = targets[i].CenterFXNode;
		}
		// Casters without a weapon node use their centre node as the line's starting point.
		Transform originTransform = (null != base.Actor.WeaponFXNode) ? base.Actor.WeaponFXNode : base.Actor.CenterFXNode;
		LineFX lineFX = base.PlayEffectOnce("fx_pc_wizard_chainlightning_02") as LineFX;
		lineFX.AddPoints(originTransform, targetTransforms);
		foreach (MRCharacter enemy in targets)
		{
			MRUtil.ShakeCamera("strong");
			// This makes each enemy face the caster before the move event is created.
			enemy.transform.forward = base.Actor.transform.position - enemy.transform.position;
			// Integer division splits the ratio between the two waves, and an odd value loses one.
			// For example, 151 gives 75 in each wave, 150 in total.
			base.HitTarget(enemy, damageRatio / 2, HitReason.Skill, true);
			base.CreateMoveEvent(enemy.gameObject, new Vector3(0f, 0f, -1f), 4f, 0.5f, 0f);
			base.PlayEffectOnce(enemy.gameObject, "fx_pc_wizard_normal_hit_01");
		}
		yield return Suspend.Do(0.25f);
		foreach (MRCharacter enemy in targets)
		{
			MRUtil.ShakeCamera("strong");
			base.HitTarget(enemy, damageRatio / 2, HitReason.Skill, true);
			base.PlayEffectOnce(enemy.gameObject, "fx_pc_wizard_normal_hit_01");
		}
		yield break;
	}
}
