/*
 * A summoning skill. After the start delay it marks up to three random enemies within 20 units,
 * creating a trigger at each one's position 0.1 seconds apart. It then waits half a second and
 * summons a monster at each marked position, again 0.1 seconds apart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using UnityEngine;

// 소환
public class SummonMonster : ActorScript, ISkillScript
{
    public enum Index
    {
        DamageRatio,
        SummonID,
    };

    public Skill.Condition GetCondition()
    {
        return IsTargetInRange(Property.range) ?
            Skill.Condition.Available : Skill.Condition.NoTarget;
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
        get { return 0f; }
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

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        // The array is sized to match count; only the first marked entries are filled and later
        // used.
        Vector3[] positions = new Vector3[3];

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        yield return Suspend.Do(Property.startTime);

        if (IsDead() == true)
        {
            yield break;
        }

        const int count = 3;
        // marked counts the filled positions, so the summon loop never reads an unset entry. For
        // example, if two enemies are found and the third search returns null, marked is 2 and two
        // monsters appear.
        int marked = 0;

        for (int i = 0; i < count; i++)
        {
            // A random enemy within 20 is picked each time, so the same enemy can be picked more
            // than once; marking stops when no enemy is found.
            var target = FindRandomEnemy(20f);
            if (target == null)
            {
                break;
            }

            positions[i] = target.transform.position;

            PlayEffectOnce(target.gameObject, Property.applyFX);
            // The trigger receives Property.parameters, whose slot 0 is the damage ratio.
            CreateTrigger(Property.trigger, positions[i], Property.parameters);
            marked++;

            yield return Suspend.Do(0.1f);
        }

        // With three marks, the time after the start delay is 0.3 + 0.5 + 0.3 seconds.
        yield return Suspend.Do(0.5f);

        for (int i = 0; i < marked; i++)
        {
            // The monster is chosen by Property.Parameter2 and is given the
            // "ai_monster_scoutaround" behavior name.
            SummonMonster(Property.Parameter2, positions[i], "ai_monster_scoutaround");

            yield return Suspend.Do(0.1f);
        }
    }

}
