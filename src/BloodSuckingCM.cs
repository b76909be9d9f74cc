/*
 * A multi-hit skill that drains enemies and heals allies. It plays casting effects, faces the
 * target and waits Property.startTime. Then, for EnemyCount passes, it hits a random enemy and
 * creates a target trigger with a friend's game object and that enemy's position. Passes are
 * spaced 0.1 s apart. BloodSuckingCM_TargetTrigger reads HealRatio from the same parameters array
 * and does the healing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CoroutinePhase = SharedEngine.Command.CoroutinePhase;
using Suspend = SharedEngine.Command.Suspend;

public class BloodSuckingCM : ActorScript, ISkillScript
{   
    /// <summary>
    /// Values are positions in Property.parameters, and BloodSuckingCM_TargetTrigger reads
    /// HealRatio by this same index.
    /// </summary>
    public enum Index
    {
        EnemyCount = 0,
        DamageRatio = 1,
        HealRatio = 2
    };      
    //-----------------------------------
    public Skill.Condition GetCondition() 
    { 
        return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget; 
    }
    public Skill.Condition GetAICondition() { return GetCondition(); }
    public SkillProperty Property { get; set; }
    public MRCharacter Caster { set { SetOwner(value); } }
    //-----------------------------------
    public int AnimationCount { get { return 1; } }
    public string AnimationName { get { return Property.animation; } }
    public float Duration { get { return 0.0f; } }
    //-----------------------------------
    public void Begin() {}
    public void Update() {}
    public void End()
    {
        StopEffect();
    }
    // 코루틴
    public IEnumerator<CoroutinePhase> Coroutine()
    {
        // 턴 시작
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        LookAtTarget();
        // 시전시간
        yield return Suspend.Do(Property.startTime);
        // 실행
        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);
        // The caster can die during the startTime suspension, so nothing is hit if it did.
        if (IsDead())
            yield break;
        int damageRatio = Property.parameters[(int)Index.DamageRatio];
        int enemyCount = Property.parameters[(int)Index.EnemyCount];

        // The loop stops early when no enemy is found within 15, no friend is found within
        // Property.range, or the caster has died. For example, EnemyCount 3 gives up to three hits
        // and three triggers.
        for(int i=0;i<enemyCount;i++)
        {
            // 적 선정
            var enemy = FindRandomEnemy(15f, true, null);
            if (enemy == null || IsDead())
                yield break;
            // 데미지 처리
            HitTarget(enemy, damageRatio, HitReason.Skill, true);

            // 아군 선정
            var clientFriend = FindFriend(Property.range, TargetSort.Invalid, false);
            if (clientFriend == null || IsDead())
                yield break;

            // The whole parameters array is passed so the trigger script can read HealRatio at
            // index 2.
            CreateTargetTrigger(Property.targetTrigger, clientFriend.gameObject, enemy.transform.position, Property.parameters);

            yield return Suspend.Do(0.1f);
        }
    }
}
