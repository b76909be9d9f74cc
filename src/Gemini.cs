/*
 * Strikes the current target after a short delay. The target is read from Actor.TargetCharacter
 * before the Property.startTime wait. After the effects and a further 0.1, it is hit with
 * Property.parameters[0] as the damage ratio.
 */
using SharedEngine.Command;
using SharedEngine.Game;

public class Gemini : ActorScript, ISkillScript
{
	public enum Index
	{
		DamageRatio
	}

	public Skill.Condition GetCondition()
	{
		return base.IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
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
		MRCharacter target = base.Actor.TargetCharacter;
		yield return Suspend.Do(Property.startTime);
		base.PlayEffectOnce(Property.castingFX2);
		base.PlayEffectOnce(target.gameObject, Property.applyFX);
		int damagageRatio = Property.parameters[0];
		yield return Suspend.Do(0.1f);
		if (base.IsDead())
			yield break;
		// Unity's overloaded == treats a destroyed character as null, so a target removed during
		// the waits is not hit.
		if (target == null)
			yield break;
		base.HitTarget(target, damagageRatio, HitReason.Skill, true);
	}
}
