/*
 * Raises attack speed for a limited time. After Property.startTime, if the caster is alive, the
 * skill calls AddBuff for HoraiBless_Buff with its parameters. The buff uses index 0 as its
 * lifetime and index 1 as the attack speed ratio. Begin applies the ratio and starts an effect,
 * and End removes both.
 */
using SharedEngine.Command;
using SharedEngine.Game;

public class HoraiBless : ActorScript, ISkillScript
{
	public enum Index
	{
		LifeTime,
		SpeedRatio
	}

	public Skill.Condition GetCondition()
	{
		// Friends are looked up with distance sorting, a count argument of -1 and an empty
		// exclusion list. Any friend found in range makes the skill available.
		MRCharacter[] array = base.FindFriends(Property.range, TargetSort.Distance, true, -1, new MRCharacter[0]);
		if (array.Length == 0)
		{
			return Skill.Condition.NoTarget;
		}
		return Skill.Condition.Available;
	}

	public Skill.Condition GetAICondition()
	{
		return GetCondition();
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
			SetOwner(value);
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
			return Property.animation;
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

	public System.Collections.Generic.IEnumerator<CoroutinePhase> Coroutine()
	{
		base.PlayEffectOnce(Property.castingFX);
		base.PlaySound(Property.castingSFX);
		yield return Suspend.Do(Property.startTime);
		base.PlayEffectOnce(Property.castingFX2);
		base.PlaySound(Property.voiceSFX);
		if (base.IsDead())
		{
			yield break;
		}
		base.AddBuff("HoraiBless_Buff", Property.parameters);
	}
}

public class HoraiBless_Buff : ActorBuffScript, IBuffScript
{
	public int speedRatio;

	public int[] Parameters
	{
		get;
		set;
	}

	public SharedEngine.Tables.BuffProperty Property
	{
		get;
		set;
	}

	public SharedEngine.Game.BaseCharacter Caster
	{
		set
		{
			base.SetCaster(value);
		}
	}

	public SharedEngine.Game.BaseCharacter Subject
	{
		set
		{
			SetOwner(value as MRCharacter);
		}
	}

	public float GetLifeTime()
	{
		return (float)Parameters[0];
	}

	public float GetRepeatTime()
	{
		return 0f;
	}

	public bool IsUpdate
	{
		get
		{
			return false;
		}
	}

	public string PropertyName
	{
		get
		{
			return string.Empty;
		}
	}

	public void Begin()
	{
		speedRatio = Parameters[1];
		base.AddAtkSpeedRatio(speedRatio);
		base.ApplyAttackSpeed();
		// The effect started here with PlayEffect is stopped by StopEffect in End.
		base.PlayEffect("fx_cm_skill_olo_02");
	}

	public void Repeat()
	{
	}

	public void Update()
	{
	}

	public void End()
	{
		// End rereads Parameters[1] rather than the stored field, so the amount removed matches
		// Begin only while Parameters is unchanged. ApplyAttackSpeed then makes the restored ratio
		// take effect.
		speedRatio = Parameters[1];
		base.AddAtkSpeedRatio(-speedRatio);
		base.ApplyAttackSpeed();
		base.StopEffect();
	}

	public void Reset()
	{
	}
}
