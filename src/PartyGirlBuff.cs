/*
 * Group speed buff: the skill is available only while FindFriends returns someone in range, and on
 * cast it waits Property.startTime, then gives PartyGirlBuff_Buff to the caster and to each friend
 * found. The buff adds movement and attack speed ratios in Begin and removes the same amounts in
 * End.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;

public class PartyGirlBuff : ActorScript, ISkillScript {
    /// <summary>
    /// The order matches the Property.parameters indices the buff reads: 0 is the lifetime in whole
    /// seconds, 1 the speed ratio and 2 the attack speed ratio.
    /// </summary>
    public enum Index
    {
        LifeTime,
        SpeedRatio,
        AtkSpeedRatio,
    }

    public Skill.Condition GetCondition() {
        var targets = FindFriends(Property.range, TargetSort.Invalid);
        return (targets.Length > 0) ? Skill.Condition.Available : Skill.Condition.NoTarget;
    }
    public Skill.Condition GetAICondition() {
        return GetCondition();
    }
    
	public new SkillProperty Property { get; set; }

	public new MRCharacter Caster {
		set { SetOwner(value); }
	}

	public int AnimationCount {
		get { return 1; }
	} 

	public string AnimationName {
		get { return "skill"; }
	}

	public float Duration {
		get { return 0.0f; }
	}

	public void Begin() {
	}

	public void Update() {
	}

	public void End() {
        StopEffect();
	}

    public IEnumerator<CoroutinePhase> Coroutine() {
        PlayEffectOnce(Property.castingFX);
        PlaySound(Property.castingSFX);
        yield return Suspend.Do(Property.startTime);

        PlayEffectOnce(Property.applyFX);
        if (IsDead()) {
            yield break;
        } 

        // The caster is buffed apart from the friend list, and friends are searched again after
        // the wait, so this set can differ from the one GetCondition saw.
        AddBuff("PartyGirlBuff_Buff", Property.parameters);
        var friends = FindFriends(Property.range, TargetSort.Invalid);
        foreach (var friend in friends) {
            AddBuff(friend, "PartyGirlBuff_Buff", Property.parameters); 
        }
    }
}

public class PartyGirlBuff_Buff : ActorBuffScript, IBuffScript {
    public int speedRatio;
    public int atkspeedRatio;

	public new int[] Parameters { get; set; }
	public new BuffProperty Property { get; set; }

	public new BaseCharacter Caster {
		set { SetCaster(value); }
	}

	public new BaseCharacter Subject {
		set { SetOwner(value as MRCharacter); }
	}

    public float GetLifeTime() {
        return Parameters[0];
    }

	public float GetRepeatTime() {
		return 0.0f;
	}

	public bool IsUpdate {
		get { return false; }
	}

    public string PropertyName { 
         get { return string.Empty; }
    }
	
	public void Begin() {
        // These values are kept in fields so End subtracts exactly what Begin added; with a speed
        // ratio of 20, Begin adds 20 and End adds -20, leaving a net change of zero.
        speedRatio = Parameters[1];
        atkspeedRatio = Parameters[2];
        AddSpeedRatio(speedRatio);
        AddAtkSpeedRatio(atkspeedRatio);
        ApplyAttackSpeed();
	}

	public void Repeat() {
	}

	public void Update() {
	}

	public void End() {
        AddSpeedRatio(-speedRatio);
        AddAtkSpeedRatio(-atkspeedRatio);
        ApplyAttackSpeed();
	}

	public void Reset() {
    }
}
