/*
 * A leap skill. It picks a Character enemy in range, moves the actor toward it, then hits and
 * knocks back the enemies found at cast start. GetCondition reports Available as soon as the range
 * search contains any Character. In the coroutine, targeting comes first, then casting effects, a
 * wait of MoveTime tenths, the move event, a wait of startTime, and finally the hit loop. That
 * loop works on the same array gathered at the start and does not search again.
 */
using Shared;
using SharedEngine.Command;
using SharedEngine.Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeapAttack : ActorScript, ISkillScript
{
    public LeapAttack()
    {
    }

    public enum Index
    {
        DamageRatio = 0,
        MoveTime = 1,
    };

    #region ISkillScript implementation
    public Skill.Condition GetCondition()
    {
        // The loop returns on the first Character it finds. If the search returns only
        // non-Character enemies, the result is NoTarget.
        MRCharacter[] targets = FindEnemies(Property.range, TargetSort.Distance, true);

        foreach (MRCharacter target in targets)
        {
            if (target is Character)
            {
                return Skill.Condition.Available;
            }
        }

        return Skill.Condition.NoTarget;
    }

    public Skill.Condition GetAICondition()
    {
        return GetCondition();
    }

    public SkillProperty Property { get; set; }
    public MRCharacter Caster { set { SetOwner(value); } }
    public int AnimationCount { get { return 1; } }
    public string AnimationName { get { return Property.animation; } }

    public float Duration { get { return 0f; } }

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
    #endregion

    #region IScript implementation
    public IEnumerator<CoroutinePhase> Coroutine()
    {
        MRCharacter currentTarget = null;
        MRCharacter[] enemies = FindEnemies(Property.range, TargetSort.Distance, true);
        // The loop has no break, so each later Character overwrites the earlier match and the last
        // Character in the array becomes the target. If none is a Character, currentTarget stays
        // null and Actor.TargetCharacter keeps its old value.
        foreach(MRCharacter enemy in enemies)
        {
            if (enemy is Character)
            {
                Actor.TargetCharacter = enemy;
                currentTarget = enemy;
            }
        }


        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        if (IsDead())
            yield break;

        // Slot 1 is in tenths of a second: 5 gives 0.5 s. The same value is both this wait and the
        // duration handed to the move event.
        float movetime = Property.parameters[(int)Index.MoveTime] / 10f;
        yield return Suspend.Do(movetime);

        CreateMoveEventToTarget(currentTarget, movetime);
        yield return Suspend.Do(Property.startTime);

        PlayEffectOnce(Property.applyFX);
        int damageRatio = Property.parameters[(int)Index.DamageRatio];
        Vector3 back = Vector3.zero;
        back.z = -1f;
        // With an empty search nothing is hit and no apply sound plays, although applyFX has
        // already started.
        if (enemies.Length == 0)
            yield break;
        PlaySound(Property.applySFX);
        float distance = 4f;
        // Every enemy in the array is hit, including non-Characters. Each one is set to the Down
        // action for 0.5 s, turned to face the actor, and given a move event of 4 units along
        // (0,0,-1) over 0.1 s.
        foreach (MRCharacter enemy in enemies)
        {
            HitTarget(enemy, damageRatio, HitReason.Skill, true);
            SetTargetAction(enemy, "Down");
            SetTargetDownTime(enemy, 0.5f);
            enemy.transform.forward = Actor.transform.position - enemy.transform.position;
            CreateMoveEvent(enemy.gameObject, back, distance, 0.1f, 0f);
        }
    }
    #endregion
}
