/*
 * Group heal that is usable while any friend in range is below 90% of max HP. The coroutine waits
 * startTime and takes up to TargetCount friends sorted by HP. It draws a line effect from the
 * weapon node to each friend's center node. It then heals, buffs and marks each living friend in
 * turn, 0.1 seconds apart.
 */
using System.Collections.Generic;
using UnityEngine;
using Engine = SharedEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Command;

public class WaterShield : ActorScript, ISkillScript
{
	public SkillProperty Property { get; set; }
	public MRCharacter Caster { set { SetOwner(value); } }

	public int AnimationCount { get { return 1; } }
	public string AnimationName { get { return Property.animation; } }
	public float Duration { get { return 0f; } }

	public enum Index
	{
		TargetCount,
		DamageRatio,
		LifeTime,
		DefRatio,
	}

	public Skill.Condition GetCondition()
	{
		MRCharacter[] friends = FindFriends(Property.range, TargetSort.HP, false, -1);
		foreach (MRCharacter friend in friends)
		{
			// Strictly below 90%: with MaxHP 1000, HP 899 qualifies and HP 900 does not.
			if (friend.Status.HP < friend.Status.MaxHP * 0.9f)
			{
				return Skill.Condition.Available;
			}
		}
		return Skill.Condition.NoTarget;
	}
	public Skill.Condition GetAICondition() { return GetCondition(); }

	public void Begin() { }
	public void Update() { }

	public void End() { StopEffect(); }

	public System.Collections.Generic.IEnumerator<CoroutinePhase> Coroutine()
	{
		PlayEffectOnce(Property.castingFX);
		PlaySound(Property.castingSFX);

		LookAtTarget();

		// Read before the wait; the DamageRatio slot is passed to HealTarget with HealType.Atk.
		int damageRatio = Property.parameters[(int)Index.DamageRatio];
		int targetCount = Property.parameters[(int)Index.TargetCount];

		yield return Suspend.Do(Property.startTime);
		PlayEffectOnce(Property.castingFX2);
		PlaySound(Property.voiceSFX);
		if (IsDead())
		{
			yield break;
		}

		// Queried again after the wait with no HP check, so the list can include friends at full
		// health or differ from those GetCondition saw.
		MRCharacter[] friends = FindFriends(Property.range, TargetSort.HP, false, targetCount);
		Transform[] targetTransforms = new Transform[friends.Length];
		for (int i = 0; i < friends.Length; i++)
		{
			targetTransforms[i] = friends[i].CenterFXNode;
		}

		Engine.Game.LineFX lineFX = PlayEffectOnce("fx_cm_skill_elementwater_02") as Engine.Game.LineFX;
		lineFX.AddPoints(Actor.WeaponFXNode, targetTransforms);

		foreach (MRCharacter friend in friends)
		{
			// A dead friend is skipped without the 0.1 s pause, though its line point was already
			// added.
			if (friend.IsDead)
			{
				continue;
			}
			HealTarget(friend, HealType.Atk, damageRatio);
			AddBuff(friend, "WaterShield_Buff", Property.parameters);
			PlayEffectOnce(friend.gameObject, "fx_common_buff_heal_01");
			PlaySound(Property.applySFX);

			yield return Suspend.Do(0.1f);
		}
	}
}
