/*
 * Taunts nearby enemies and raises attack for the caster and its allies. First, every enemy within
 * 15 units that isn't already targeting the caster is switched onto it. After the wind-up,
 * SupremeCommander_Buff is added to the caster and to friends in range that aren't of type
 * Character. The buff adds the AtkRatio parameter on Begin, removes it on End, and lasts for the
 * LifeTime parameter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Command;


public class SupremeCommander : ActorScript, ISkillScript
{
    public enum Index
    {
        LifeTime,
        AtkRatio,
    }

    public SupremeCommander()
    {        
    }

    public Skill.Condition GetCondition()
    {
        return Skill.Condition.Available;
    }

    /// <summary>
    /// The AI casts only when some friend in range currently has at least one attacker.
    /// </summary>
    public Skill.Condition GetAICondition()
    {
        MRCharacter[] friends = FindFriends(Property.range, TargetSort.Distance, true, -1, Actor);

        foreach(MRCharacter friend in friends)
        {
            if(friend.Attackers.Length > 0)
            {
                return Skill.Condition.Available;
            }
        }

        return Skill.Condition.NoTarget;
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
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);

        // The taunt happens before the wind-up, so it still lands if the caster dies before the
        // buff step.
        MRCharacter[] enemies = FindEnemies(15.0f, TargetSort.Distance);

        foreach (MRCharacter enemy in enemies)
        {
            // Enemies already targeting the caster are skipped, so applyFX plays only for newly
            // taunted ones.
            if (enemy.TargetCharacter == Actor)
            {
                continue;
            }

            enemy.TargetCharacter = Actor;

            PlayEffectOnce(enemy.gameObject, Property.applyFX);
        }

        yield return Suspend.Do(Property.startTime);

        if (IsDead())
        {
            yield break;
        }

        AddBuff("SupremeCommander_Buff", Property.parameters);

        MRCharacter[] friends = FindFriends(Property.range, TargetSort.Distance | TargetSort.Inverse, true, -1, Actor);

        foreach (MRCharacter friend in friends)
        {
            // Friends whose runtime type is Character are skipped here. The caster already
            // received its buff above.
            if (friend is Character)
            {
                continue;
            }      

            // The camera shakes once for each buffed friend.
            MRUtil.ShakeCamera("strong");

            AddBuff(friend, "SupremeCommander_Buff", Property.parameters);
        }
    }
}

public class SupremeCommander_Buff : ActorBuffScript, IBuffScript
{
    public SupremeCommander_Buff()
    {
    }

    public int[] Parameters
    {
        get;
        set;
    }

    public BuffProperty Property
    {
        get;
        set;
    }

    public BaseCharacter Caster
    {
        set { SetCaster(value); }
    }

    public BaseCharacter Subject
    {
        set { SetOwner(value as MRCharacter); }
    }

    public float GetLifeTime()
    {
        return Parameters[(int)SupremeCommander.Index.LifeTime];
    }

    public float GetRepeatTime()
    {
        return 0.0f;
    }

    public bool IsUpdate
    {
        get
        {
            return false;
        }
    }

    public string PropertyName
    {
        get
        {
            return string.Empty;
        }
    }

    public void Begin()
    {
        int atkRatio = Parameters[(int)SupremeCommander.Index.AtkRatio];

        AddAtkRatio(atkRatio);        
    }

    public void Repeat()
    {
    }

    public void Update()
    {
    }

    public void End()
    {
        // AtkRatio is read again rather than saved, so Parameters must not change between Begin
        // and End for the bonus to be fully removed.
        int atkRatio = Parameters[(int)SupremeCommander.Index.AtkRatio];

        AddAtkRatio(-atkRatio);
    }

    public void Reset()
    {
    }
}
