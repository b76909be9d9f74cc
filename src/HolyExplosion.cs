/*
 * Taunts, damages and heals, with every amount scaled by the caster's defense. Enemies within a
 * fixed 15 units are made to target the caster. After startTime, if the caster lives, each of
 * those same enemies is hit, with a camera shake and per-target effects, and each friend within
 * Property.range is healed. Damage and heal are the caster's Def times the two parameters.
 */
using UnityEngine;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;


/// <summary>
/// 신성 폭발
/// 피해 + 체력회복
/// </summary>
public class HolyExplosion : ActorScript, ISkillScript
{
    #region ISkillScript Impl
	public enum Index
	{
		DamageRatio,
        HealRatio,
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


    #region IScript (Callback)
    public IEnumerator<CoroutinePhase> Coroutine()
    {
        PlayEffectOnce(Property.castingFX);
        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.castingSFX);

        // This list is kept and reused for the hits after the wait. Enemies already targeting the
        // caster skip retargeting but are still damaged later.
        var enemies = FindEnemies(15f, TargetSort.Invalid);
        foreach (var enemy in enemies)
        {
            // 시전 대상자는 목표로 하지 않도록 한다.
            if (enemy.TargetCharacter == Actor)
                continue;

            enemy.TargetCharacter = Actor;
            PlayEffectOnce(enemy.gameObject, Property.applyFX);
        }

        yield return Suspend.Do(Property.startTime);
            
        if( IsDead() )
            yield break;

        // Def is read after the wait. For example, Def 50 with DamageRatio 3 gives 150 for
        // HitTarget.
        int damageRatio     = (Actor.Status.Def * Property.parameters[(int)Index.DamageRatio]);
        int healRatio       = (Actor.Status.Def * Property.parameters[(int)Index.HealRatio]);
        
        MRUtil.ShakeCamera("strong");

        // Loops over the enemies found before the wait, not a fresh search, so enemies that
        // entered range during the wait are not hit.
        foreach(var enemy in enemies)
        {
            HitTarget(enemy, damageRatio, HitReason.Skill, isNotify:true);
            PlayEffectOnce(enemy.gameObject, "fx_pc_paladin_normal_hit_01");
            PlaySound("sfx_common_hit_magic_01");
        }

        // Friends use Property.range and are searched after the wait, unlike the enemies.
        MRCharacter[] friends = FindFriends(Property.range, TargetSort.Invalid);
        foreach( var friend in friends )
        {
            HealTarget(friend, HealType.Atk, healRatio);
            PlayEffectOnce(friend.gameObject, "fx_common_buff_heal_01");
        }
	}
    #endregion
}
