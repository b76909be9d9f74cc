/*
 * Taunts nearby enemies and then buffs the caster's defense. The coroutine makes each enemy within
 * a fixed 15 units that is not already targeting the caster switch its target to the caster, waits
 * startTime, and then, if the caster lives, adds Heroic_Buff with the skill's whole parameter
 * array.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;


/// <summary>
/// 격양
/// 전투력 부여
/// </summary>
public class Heroic : ActorScript, ISkillScript
{
    #region ISkillScript Impl
	public enum Index
	{
		LifeTime,
        DefRatio,
	}
	public Skill.Condition GetCondition()
	{
		return Skill.Condition.Available;
	}
    public Skill.Condition GetAICondition()
    {
        return IsTargetInRange(Property.range) ?
                Skill.Condition.Available :
                Skill.Condition.NoTarget;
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

        // The radius is the literal 15, not Property.range, so the taunt's reach is independent of
        // the range GetAICondition checks.
        var enemies = FindEnemies(15f, TargetSort.Invalid);
        foreach (var enemy in enemies)
        {
            // 시전 대상자는 목표로 하지 않도록 한다.
            if (enemy.TargetCharacter == Actor)
                continue;

            // Retargeting happens before the wait, so enemies stay taunted even if the caster dies
            // before the buff.
            enemy.TargetCharacter = Actor;
            PlayEffectOnce(enemy.gameObject, Property.applyFX);
        }


        yield return Suspend.Do(Property.startTime);
            
        if( IsDead() )
            yield break;

        // The whole parameters array is passed on, so its order must match Heroic_Buff.Index:
        // LifeTime first, DefRatio second.
        AddBuff("Heroic_Buff", Property.parameters);
    }
    #endregion
}
