/*
 * Casts an area slow. After startTime, it gathers enemies within Property.range and puts a
 * SlowMusic_Buff on each one that is not a Character. The buff receives Property.parameters whole,
 * so LifeTime and SpeedRatio must sit at the positions Index names, which SlowMusic_Buff reads
 * through the same enum.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;
using SharedEngine.Command;
using SharedEngine.Network;

public class SlowMusic : ActorScript, ISkillScript
{
	#region Parameters
	public enum Index
	{
		LifeTime = 0,
		SpeedRatio = 1,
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
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);

		yield return Suspend.Do(Property.startTime);

		PlayEffectOnce(Property.castingFX2);
		PlaySound(Property.voiceSFX);


		// Stops before any buff is applied if the caster died during the startTime wait.
		if (IsDead())
			yield break;

		MRCharacter[] enemies = FindEnemies(Property.range, TargetSort.Battle, true, -1, new MRCharacter[0]);

		foreach(MRCharacter enemy in enemies)
		{
			// Enemies of type Character are skipped and get no buff.
			if (enemy is Character)
				continue;

			AddBuff(enemy, "SlowMusic_Buff" , Property.parameters);
		}
	}
}
