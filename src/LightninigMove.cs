/*
 * A teleport strike. The actor hides, then warps to a point 15 units beyond its target on the line
 * from actor through target. It reappears facing that way, turns back to the target, and creates
 * the trigger that deals the damage. The steps are separated by short waits of 0.2, 0.2 and 0.1 s,
 * and the trigger reads its damage, lifetime and repeat values from the parameters.
 */
using Shared;
using SharedEngine.Command;
using SharedEngine.Game;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LightninigMove : ActorScript, ISkillScript
{
    public LightninigMove()
    {
    }

    public enum Index
    {
        DamageRatio = 0,
        LifeTime = 1,
        RefeatTime = 2,
        Distance = 3,
    };

    #region ISkillScript implementation
    public Skill.Condition GetCondition()
    {
        return IsTargetInRange(Property.range) ? Skill.Condition.Available : Skill.Condition.NoTarget;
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
        // The target is read once here. Its position is only sampled after the startup wait and
        // the hidden 0.2 s.
        MRCharacter currentTarget = Actor.TargetCharacter;

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        LookAtTarget();

        yield return Suspend.Do(Property.startTime);
        PlayEffectOnce(Property.castingFX2);
        PlaySound(Property.voiceSFX);

        if (IsDead())
            yield break;

        PlaySound("sfx_common_lightning_skill_01");
        // The actor stays invisible through the 0.2 s wait and the warp, and becomes visible again
        // right after Warp.
        Actor.SetVisible(false);
        yield return Suspend.Do(0.2f);

        // For example, with the actor at (0,0,0) and the target at (10,0,0), direction is (1,0,0)
        // and newPos is (25,0,0). GetValidPos then checks that point starting from the actor's
        // position.
        Vector3 direction = (currentTarget.transform.position - Actor.transform.position).normalized;
        Vector3 newPos = currentTarget.transform.position + direction * 15f;
        newPos = GetValidPos(Actor.transform.position, newPos);
        Actor.transform.forward = direction;
        // NavMeshAgent.Warp places the agent at the new position directly instead of pathing
        // there.
        Actor.NavMeshAgent.Warp(newPos);
        Actor.SetVisible(true);

        yield return Suspend.Do(0.2f);

        LookAtTargetAtOnce(currentTarget);

        // The trigger takes slot 0 as damage, with slots 1 and 2 in tenths of a second for
        // lifetime and repeat.
        CreateTrigger(Property.trigger, Property.parameters);

        yield return Suspend.Do(0.1f);
    }
    #endregion
}
