/*
 * Heals allies in a single burst. The AI offers the skill only when at least one friend in range
 * is below 90% HP. When cast, the coroutine plays the casting effect and sound, waits startTime,
 * and plays the second effect and voice. If the caster is still alive, it then heals every friend
 * in range.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;


/// <summary>
/// 인정의 비
/// 회복
/// </summary>
public class HealingRain : ActorScript, ISkillScript
{
    #region ISkillScript Impl
	public enum Index
	{
		AtkRatio,
	}
	public Skill.Condition GetCondition()
	{
		return Skill.Condition.Available;
	}
    public Skill.Condition GetAICondition()
    {
        var friends = FindFriends(Property.range, TargetSort.Invalid);

        // Returns as soon as one friend is below 90% of MaxHP. For example, MaxHP 1000 gives a
        // threshold of 900, so HP 899 qualifies and HP 900 does not. An empty list falls through
        // to NoTarget.
        foreach( var friend in friends )
        {
            // 10% 초과 피가 채워진 캐릭은 제외
            if( friend.Status.HP < friend.Status.MaxHP*0.9f )
                return Skill.Condition.Available;
        }

        return Skill.Condition.NoTarget;
    }    
	public SkillProperty Property { get; set; }
	public MRCharacter Caster { set { SetOwner(value); } }
	
	public int AnimationCount { get { return 1; } }
	public string AnimationName { get { return Property.animation; } }

	public float Duration { get { return 0f; } }

	public void Begin() {}
	public void Update() {}
	public void End()
    {
        StopEffect();
    }   
    #endregion
    
    
    #region IScript (Coroutine)
    public IEnumerator<CoroutinePhase> Coroutine()
    {
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        yield return Suspend.Do(Property.startTime);
        
        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);

        // The second effect and voice still play, but a caster who died during the wait heals
        // nobody.
        if( IsDead() )
            yield break;
            
        // Every friend gets the same AtkRatio value, passed with HealType.Atk.
        int atkRatio     = Property.parameters[(int)Index.AtkRatio];        
        // Friends are searched after the wait, so the set reflects who is in range at that moment.
        MRCharacter[] friends = FindFriends(Property.range, TargetSort.Invalid);
        foreach( var friend in friends )
        {
            HealTarget(friend, HealType.Atk, atkRatio);
            PlayEffectOnce(friend.gameObject, Property.applyFX);
        }
	}
    #endregion
}
