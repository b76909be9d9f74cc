/*
 * Applies a timed attack buff. Once Property.startTime has passed and the caster is still alive,
 * the skill calls AddBuff for Ganning_Buff with its Property.parameters. The buff reads index 0 as
 * its lifetime. In Begin it adds index 1 to the attack ratio and the negated index 2 to the attack
 * speed ratio. End undoes both with the opposite signs, using the values stored in its fields.
 */
using SharedEngine.Command;
using SharedEngine.Game;

public class Ganning : ActorScript, ISkillScript
{
	public enum Index
	{
		LifeTime,
		AtkRatio,
		AtkSpeed
	}

	public Skill.Condition GetCondition()
	{
		// GetCondition reports Available only while FindFriends returns at least one character
		// within Property.range; an empty result reports NoTarget.
		MRCharacter[] array = base.FindFriends(Property.range);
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
		base.AddBuff("Ganning_Buff", Property.parameters);
	}
}

public class Ganning_Buff : ActorBuffScript, IBuffScript
{
	public int atkRatio;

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

	public BaseCharacter Caster
	{
		set
		{
			base.SetCaster(value);
		}
	}

	public BaseCharacter Subject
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
		atkRatio = Parameters[1];
		speedRatio = Parameters[2];
		base.AddAtkRatio(atkRatio);
		// With parameters {10, 20, 15}, Begin adds 20 to the attack ratio and -15 to the speed
		// ratio. ApplyAttackSpeed follows so that the changed ratio takes effect.
		base.AddAtkSpeedRatio(-speedRatio);
		base.ApplyAttackSpeed();
	}

	public void Repeat()
	{
	}

	public void Update()
	{
	}

	public void End()
	{
		base.AddAtkRatio(-atkRatio);
		base.AddAtkSpeedRatio(speedRatio);
		base.ApplyAttackSpeed();
	}

	public void Reset()
	{
	}
}
