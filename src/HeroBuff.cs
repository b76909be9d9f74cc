/*
 * Applies a timed attack ratio boost. The skill waits Property.startTime, plays its second cast
 * effect and voice, and, if the caster is alive, calls AddBuff for HeroBuff_Buff with
 * Property.parameters. The buff takes its lifetime from index 0 and its attack ratio from index 1.
 * It adds that ratio in Begin and subtracts the stored amount in End.
 */
using SharedEngine.Command;
using SharedEngine.Game;

public class HeroBuff : ActorScript, ISkillScript
{
	public enum Index
	{
		LifeTime,
		AtkRatio
	}

	public Skill.Condition GetCondition()
	{
		// The skill is available only while FindFriends finds at least one character within
		// Property.range; an empty result reports NoTarget.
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
		base.AddBuff("HeroBuff_Buff", Property.parameters);
	}
}

public class HeroBuff_Buff : ActorBuffScript, IBuffScript
{
	public int atkRatio;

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
		// The value is kept in a field so that End removes exactly what Begin added. With
		// parameters {8, 25}, the buff lasts 8 and raises the ratio by 25.
		atkRatio = Parameters[1];
		base.AddAtkRatio(atkRatio);
		base.PlayEffectOnce("fx_mt_skill_soldier_03");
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
	}

	public void Reset()
	{
	}
}
