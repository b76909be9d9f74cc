/*
 * Skill that, after startTime and a further 0.5 seconds, gives NikeBless_Buff with the skill
 * parameters to every friendly character within Property.range except the caster. Only the first
 * wait is followed by a death check.
 */
using UnityEngine;
using System.Collections;
using SharedEngine.Command;

public class NikeBless : ActorScript, ISkillScript
{
	public enum Index
	{
		LifeTime,
		SpeedRatio
	}
	
	#region Implement ISkillScript
	public Skill.Condition GetCondition()
	{
		// Casting still requires a target in range, even though the effect goes to friends.
		return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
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
		set { SetOwner(value); }
	}
	
	public int AnimationCount
	{
		get { return 1; }
	}
	
	public string AnimationName
	{
		get { return Property.animation; }
	}
	
	public float Duration
	{
		get { return 0.0f; }
	}
	
	public void Begin()
	{
	}
	
	public void Update()
	{
	}
	
	public void End()
	{
		StopEffect();
	}
	
	public System.Collections.Generic.IEnumerator<CoroutinePhase> Coroutine()
	{
		PlayEffectOnce(Property.castingFX);
		
		yield return Suspend.Do(Property.startTime);
		
		PlaySound(Property.voiceSFX);
		PlayEffectOnce(Property.castingFX2);
		
		// 캐릭터가 죽었으면 중단
		if( IsDead() )
			yield break;
		
		PlaySound(Property.castingSFX);
		PlayEffectOnce(Property.applyFX);
		
		yield return Suspend.Do(0.5f);
		
		// The caster is passed as the exclusion list and -1 is the count, where other skills pass
		// a target limit.
		MRCharacter[] friends = FindFriends(Property.range, TargetSort.Distance, true, -1, new MRCharacter[]{Actor});
		foreach(MRCharacter friend in friends)
		{
			AddBuff(friend, "NikeBless_Buff", Property.parameters);
		}
	}
	#endregion
}
