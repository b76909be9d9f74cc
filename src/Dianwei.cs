/*
 * A last-stand taunt skill, usable only at low HP. It makes the enemies returned by
 * FindEnemiesExceptCharacter target the caster. After Property.startTime, unless the caster died,
 * it heals by a max-HP ratio of 50. It then adds Dianwei_Buff, which zeroes incoming damage for
 * the buff's lifetime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CoroutinePhase = SharedEngine.Command.CoroutinePhase;
using Suspend = SharedEngine.Command.Suspend;

public class Dianwei : ActorScript, ISkillScript
{

	public enum Index
	{
		/// <summary>
		/// Index 0 of the parameters, which Dianwei_Buff uses as its lifetime.
		/// </summary>
		BuffLifeTime
	}
	//-----------------------------------
	public Skill.Condition GetCondition()
	{
        // The comparison is strict. With MaxHP 1000 the skill is available at HP 199, but not at
        // HP 200.
        if (Actor.Status.HP < Actor.Status.MaxHP * 0.2f)
            return Skill.Condition.Available;

        return Skill.Condition.NoTarget; 
    }
	public Skill.Condition GetAICondition() { return GetCondition(); }
	public SkillProperty Property { get; set; }
	public MRCharacter Caster { set { SetOwner(value); } }
	//-----------------------------------
	public int AnimationCount { get { return 1; } }
	public string AnimationName { get { return Property.animation; } }
	public float Duration { get { return 0.0f; } }
	//-----------------------------------
	public void Begin() { }
	public void Update() { }
	public void End()
	{
        StopEffect();
	}
    public IEnumerator<CoroutinePhase> Coroutine()
    {
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        
        var enemies = FindEnemiesExceptCharacter(15f, true, 5);
        foreach(var enemy in enemies)
        {
            // Enemies already targeting the caster are skipped, so only newly redirected ones get
            // the exclamation effect.
            if (enemy.TargetCharacter == Actor)
                continue;
            // The taunt runs before the suspension, so it stays in place even if the caster dies
            // during startTime.
            enemy.TargetCharacter = Actor;
            PlayEffectOnce(enemy.gameObject, "fx_ui_exclamation_01");
        }

        yield return Suspend.Do(Property.startTime);
        PlayEffectOnce(Property.castingFX2);

        if (IsDead())
            yield break;

        HealSelf(HealType.MaxHP, 50); 

        // Property.parameters is handed to the buff as its Parameters.
        AddBuff("Dianwei_Buff", Property.parameters);
    }
}
