/*
 * Holds a storm skill and its trigger. The skill plays its casting effect and sound, waits
 * startTime, and stops if the caster died. Otherwise it creates the trigger at the current
 * target's position, or with no position when there is no target. The trigger takes its lifetime
 * and repeat interval from Parameters, using the skill's Index. On each repeat it picks one random
 * visitor and, if that visitor is alive, shakes the camera, damages it, applies ThunderStorm_Buff
 * and plays an effect and sound.
 */
using System.Collections.Generic;
using UnityEngine;
using SharedEngine.Command;
using SharedEngine.Game;

public class ThunderStorm : ActorScript, ISkillScript
{
    /// <summary>
    /// Positions in the shared parameter array: 0 stun time, 1 trigger lifetime, 2 repeat interval,
    /// 3 damage ratio. The trigger reads the last three from its Parameters.
    /// </summary>
    public enum Index
    {
        StunTime,
        TriggerLifeTime,
        TriggerRepeatTime,
        DamageRatio,
    };

    public Skill.Condition GetCondition()
    {        
        return Skill.Condition.Available;
    }

    /// <summary>
    /// Only the AI check requires a target within Property.range; GetCondition itself never blocks.
    /// </summary>
    public Skill.Condition GetAICondition()
    {
        if (false == IsTargetInRange(Property.range))
            return Skill.Condition.NoTarget;

        return Skill.Condition.Available;
    }

    public SkillProperty Property
    {
        get; set;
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
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        yield return Suspend.Do(Property.startTime);

        // The caster can die during the startTime wait, so the trigger is skipped in that case.
        if (IsDead())
            yield break;

        // Without a target the trigger is created with no position argument.
        if (false == IsExistTarget())
        {
            CreateTrigger(Property.trigger, Property.parameters);
        }
        else
        {
            // The target's position is read once, at spawn time.
            CreateTrigger(Property.trigger, Actor.TargetCharacter.transform.position, Property.parameters);
        }
    }
}


internal class ThunderStorm_Trigger : ActorScript, ITriggerScript
{
    public GameObject OwnerObject
    {
        set { SetOwner(value); }
    }

    public Trigger Trigger
    {
        get;
        set;
    }

    public int[] Parameters
    {
        get;
        set;
    }

    public bool IsAutoMove
    {
        get { return false; }
    }

    public bool IsDestroyAtMaxVisitor
    {
        get { return true; }
    }

    public float LifeTime
    {
        // The parameter is an int widened to float, so only whole seconds can be set; for example
        // 5 gives 5.0.
        get { return Parameters[(int)ThunderStorm.Index.TriggerLifeTime]; }
    }

    public int MaxVisitorCount
    {
        get { return 0; }
    }

    public Relation Relation
    {
        get { return Relation.Enemy; }
    }

    public float RepeatTime
    {
        // The repeat interval also comes from an int parameter, so it is a whole number of
        // seconds.
        get { return Parameters[(int)ThunderStorm.Index.TriggerRepeatTime]; }
    }

    public float DelayTime
    {
        get { return 0f; }
    }

    public void OnBegin()
    {
    }

    public void OnStart()
    {
    }

    public void OnUpdate()
    {
    }

    public void OnEnd()
    {
    }

    public void OnEnter(GameObject visitor)
    {
    }

    public void OnLeave(GameObject visitor)
    {
    }

    public void OnRepeat(GameObject[] visitors)
    {
        // Returns early when nobody is inside, which avoids Random.Range(0, 0) and indexing an
        // empty array.
        if (0 == visitors.Length)
            return;

        // Unity's integer Random.Range excludes the upper bound, so 4 visitors give an index from
        // 0 to 3. Exactly one visitor is picked per repeat, however many are inside.
        int index = Random.Range(0, visitors.Length);

        int damageRatio = Parameters[(int)ThunderStorm.Index.DamageRatio];
        GameObject visitor = visitors[index];
        MRCharacter character = visitor.GetComponent<MRCharacter>();

        // 사망한 적이면 패스
        if (character.IsDead)
            return;

        MRUtil.ShakeCamera("strong");

        HitTarget(character, damageRatio, HitReason.Skill);
        // Passes the whole parameter array on to the buff.
        AddBuff(character, "ThunderStorm_Buff", Parameters);

        PlayEffectOnce(character.gameObject, "fx_pc_wizard_thunderstorm_02");
        PlaySound("sfx_pc_wizard_thunder_01");
    }

    public void OnDestroy(GameObject[] visitors)
    {
    }
}
