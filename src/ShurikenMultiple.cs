/*
 * Runs a multi-throw skill as a coroutine: the caster throws at its current target, first blinking
 * back if it stands closer than 5 units, then blinks to alternating side spots and throws again.
 * Each throw is a target trigger built from Property.targetTrigger and the whole
 * Property.parameters array, so the trigger script reads its own values from that array. After
 * every pause the coroutine checks IsDead() and stops, so a caster killed mid-combo throws nothing
 * more. Players and AI alike can use it only when the target is within Property.range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;


public class ShurikenMultiple : ActorScript, ISkillScript
{
    public enum Index
    {
        TargetCount,
        DamageRatio,
        ShurikenCount,
    }

    public ShurikenMultiple()
    {
    }

    public Skill.Condition GetCondition()
    {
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
            return 0.0f;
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
        StopEffect();
    }

    public IEnumerator<CoroutinePhase> Coroutine()
    {
        // The target is captured before the wind-up, so every throw goes to this character even if
        // Actor.TargetCharacter changes while suspended. It is replaced only when it dies.
        MRCharacter currentTarget = Actor.TargetCharacter;

        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        LookAtTarget();

        yield return Suspend.Do(Property.startTime);

        if (IsDead())
        {
            yield break;
        }

        float distance = (Actor.transform.position - currentTarget.transform.position).magnitude;

        MRUtil.ShakeCamera("strong");

        // In the close case, direction points from the caster to the target, so target - direction
        // * 10 lands 10 units from the target on the caster's side. A caster 3 units away moves
        // back 7 more units before throwing. That point goes through GetValidPos before the Warp.
        if (distance < 5.0f)
        {
            PlayEffectOnce("fx_pc_ninja_shadowkick_02");
            PlaySound("sfx_pc_ninja_shadowkick_01");

            Actor.SetVisible(false);
            yield return Suspend.Do(0.2f);

            Vector3 direction = (currentTarget.transform.position - Actor.transform.position).normalized;
            Vector3 newPos = currentTarget.transform.position - direction * 10.0f;

            newPos = GetValidPos(Actor.transform.position, newPos);
            Actor.transform.forward = direction;
            Actor.NavMeshAgent.Warp(newPos);
            Actor.SetVisible(true);
            yield return Suspend.Do(0.2f);

            if(IsDead())
            {
                yield break;
            }

            MRUtil.ShakeCamera("strong");

            CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);
            yield return Suspend.Do(0.1f);

            if (IsDead())
            {
                yield break;
            }
        }
        else
        {
            MRUtil.ShakeCamera("strong");

            CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);
        }

        
        if (IsDead())
        {
            yield break;
        }

	    // Side hops are measured from this one anchor, not from each new spot. With ShurikenCount
	    // 4 the loop runs 3 times, with offsets 4, 8 and 12. The multiplier -1, +1, -1 puts the
	    // caster 4 units to its right, then 8 to its left, then 12 to its right, each side taken
	    // from the facing at that moment.
	    Vector3 currentPos = Actor.transform.position;

        int multiplier = -1;

        // One throw was already made above, so the loop adds ShurikenCount - 1 more. A count of 1
        // or less makes no extra throws.
        int shurikenCount = Property.parameters[(int)Index.ShurikenCount] -1;

        for (int i = 0; i < shurikenCount; ++i)
        {
            // A dead target is swapped for a random enemy within Property.range. When none is
            // found, the combo ends early.
            if(currentTarget.IsDead)
            {
                currentTarget = FindRandomEnemy(Property.range);
            }

            if (null == currentTarget)
            {
                break;
            }

            MRUtil.ShakeCamera("strong");        

            ResetAnimation();

            PlayEffectOnce("fx_pc_ninja_shadowkick_02");
            PlaySound("sfx_pc_ninja_shadowkick_01");
           
            Actor.SetVisible(false);
            yield return Suspend.Do(0.2f);

            float offset = 4.0f * (i + 1);

            Vector3 leftRight = multiplier * Actor.transform.right;
            Vector3 newPos = currentPos - leftRight * offset;
            newPos = GetValidPos(Actor.transform.position, newPos);

            // Facing is computed from the position before the warp, so the caster looks along the
            // line from where it stood, not from its new spot.
            Vector3 direction = (currentTarget.transform.position - Actor.transform.position).normalized;

            Actor.transform.forward = direction;
            Actor.NavMeshAgent.Warp(newPos);

            Actor.SetVisible(true);            
            yield return Suspend.Do(0.2f);

            if (IsDead())
            {
                yield break;
            }

            CreateTargetTrigger(Property.targetTrigger, Actor, currentTarget, Property.parameters);
            yield return Suspend.Do(0.1f);

            if (IsDead())
            {
                yield break;
            }

            multiplier *= -1;
        }
    }
}
