/*
 * Runs a boss breath skill that marks two of three scene spots, waits, and then sets those spots
 * on fire. RedSpinelDragonBreath caches the three markers in Begin. Its coroutine buffs every
 * enemy returned by FindEnemies and spawns a named warning trigger with a sound at each chosen
 * spot. It then waits 4 seconds and spawns a fire trigger at the same spots.
 * RedSpinelDragonBreath_Buff adds its parameter to attack ratio for 15 seconds and takes the same
 * amount back in End. RedSpinelDragonBreath_Trigger damages at most one character per instance but
 * hits every visitor that is not a character; the numbered triggers only show warning effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine.Game;
using SharedEngine.Command;
using SharedEngine.Tables;

public class RedSpinelDragonBreath : ActorScript, ISkillScript {

    public enum Index {
        DamageRatio = 0
    }

    #region ISkillScript implementation
    public Skill.Condition GetCondition() { return Skill.Condition.Available; }
    public Skill.Condition GetAICondition() { return GetCondition(); }
    public SkillProperty Property { get; set; }
    public MRCharacter Caster { set { SetOwner(value); } }

    public int AnimationCount { get { return 1; } }
    public string AnimationName { get { return Property.animation; } }
    public float Duration { get { return 0.0f; } }

    /// <summary>
    /// Markers are named BreathPos1 through BreathPos3; marker number n is stored at index n - 1.
    /// </summary>
    const int BreathDummyCnt = 3;
    List<GameObject> m_breathPosList = new List<GameObject>();

    public void Begin() {
        // Looks the markers up only while the cache is empty, so later casts on the same instance
        // reuse them; a name with no active object stores null.
        if (m_breathPosList.Count == 0) {
            for (int i = 0; i < BreathDummyCnt; ++i) {
                GameObject obj = GameObject.Find(string.Format("BreathPos{0}", i + 1));
                m_breathPosList.Add(obj);
            }
        }
    }

    public void Update() { }

    public void End() {
        StopEffect();
    }

    public IEnumerator<CoroutinePhase> Coroutine() {
        // Picks 2 spot numbers from 1..3. GetPosList removes each roll from the pool before
        // drawing the next one.
        List<int> temp = GetPosList(2);

        // Each enemy returned gets the RedSpinelDragon_Buff_01 buff with the skill's parameters
        // before any warning trigger is created.
        var enemys = FindEnemies(100, TargetSort.Distance);
        foreach (var enemy in enemys) {
            AddBuff(enemy, "RedSpinelDragon_Buff_01", Property.parameters);
        }
        foreach (int position in temp) {
            Debug.Log("Position : " + position);
            PlaySound("sfx_wb_warning");
            // The trigger name uses the spot number padded to two digits; for example, spot 2
            // gives t_mt_skill_redspneldragon_fieldmagicbuff_02. Each chosen spot also plays the
            // warning sound once.
            CreateTrigger("t_mt_skill_redspneldragon_fieldmagicbuff_" + position.ToString("00"),
                m_breathPosList[position - 1].transform.position, Property.parameters);
        }

        // This is the only wait in the skill: the fire triggers below appear 4 seconds after the
        // warning triggers.
        yield return Suspend.Do(4.0f);

        foreach(int position in temp) {
            // Reuses the same spot list, so the fire lands where the warnings were placed;
            // applySFX plays once, after all fire triggers are created.
            CreateTrigger("t_mt_skill_redspneldragon_fieldmagic_01", m_breathPosList[position - 1].transform.position, Property.parameters);
        }
        
        PlaySound(Property.applySFX);
    }

    private List<int> GetPosList(int count) {
        Probability probability = new Probability();

        for (int i = 0; i < BreathDummyCnt; ++i) {
            probability.Add(i + 1, 1);
        }

        // 가중치에 의해서 랜덤하게 선택되어진 데이터
        List<int> poss = new List<int>();

        // Each pass keeps one roll and removes it from the equal-weight pool, so with 3 entries
        // and a count of 2, one spot number is left undrawn.
        for (int i = 0; i < count; ++i) {
            // 확률에 의해서 얻어진 값
            int roll = probability.ThrowDice<int>();
            poss.Add(roll);

            // 가중치를 계산하지 않고 바로 count 만큼 처리를 하기 위해 딱 한번만 ThrowDice를 호출
            probability.Remove(roll);
        }

        return poss;
    }
    #endregion
}

/// <summary>
/// Buff that raises the subject's attack ratio for a fixed 15 seconds.
/// </summary>
public class RedSpinelDragonBreath_Buff : ActorBuffScript, IBuffScript {
    #region IBuffScript implementation
    public int[] Parameters { get; set; }
    public BuffProperty Property { get; set; }
    public BaseCharacter Caster { set { SetCaster(value); } }
    public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }

    public int atkRatio;

    /// <summary>
    /// Repeat and Update are empty, so all of the buff's effect happens in Begin and End.
    /// </summary>
    public float GetLifeTime() { return 15.0f; }
    public float GetRepeatTime() { return 0.0f; }
    public bool IsUpdate { get { return false; } }
    public string PropertyName { get { return string.Empty; } }

    public void Begin() {
        // Begin adds Property.parameter1 and End reads it again and subtracts it, so the two
        // cancel while parameter1 is unchanged; for example, 20 gives +20 and then -20.
        int atkRatio = Property.parameter1;
        AddAtkRatio(atkRatio);
    }

    public void Repeat() { }
    public void Update() { }

    public void End() {
        int atkRatio = Property.parameter1;
        AddAtkRatio(-atkRatio);
    }

    public void Reset() { }
    #endregion
}

/// <summary>
/// 브레스로 타겟을 추적하는 트리거가 설치되는 곳에 만들어질 트리거를 생성한다.
/// </summary>
public class RedSpinelDragonBreath_Trigger02 : ActorScript, ITriggerScript {
    
    #region ITriggerScript implementation
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }

    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    public float LifeTime { get { return 4.0f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0.0f; } }
    public float DelayTime { get { return 0.0f; } }

    public void OnBegin() { }
    
    public void OnStart() {
        PlayEffectOnce(Trigger.gameObject, "fx_mt_boss_spineldragon_warning_02");
    }
    
    public void OnUpdate() { }
    public void OnEnd() { }
    public void OnEnter(GameObject visitor) { }
    public void OnLeave(GameObject visitor) { }
    public void OnRepeat(GameObject[] visitors) { }
    public void OnDestroy(GameObject[] visitors) { }
    #endregion
}

/// <summary>
/// 브레스로 타겟을 추적하는 트리거가 설치되는 곳에 만들어질 트리거를 생성한다.
/// </summary>
public class RedSpinelDragonBreath_Trigger03 : ActorScript, ITriggerScript {
    
    #region ITriggerScript implementation
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }
    
    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    public float LifeTime { get { return 4.0f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0.0f; } }
    public float DelayTime { get { return 0.0f; } }
    
    public void OnBegin() { }
    
    public void OnStart() {
        PlayEffectOnce(Trigger.gameObject, "fx_mt_boss_spineldragon_warning_03");
    }
    
    public void OnUpdate() { }
    public void OnEnd() { }
    public void OnEnter(GameObject visitor) { }
    public void OnLeave(GameObject visitor) { }
    public void OnRepeat(GameObject[] visitors) { }
    public void OnDestroy(GameObject[] visitors) { }
    #endregion
}

/// <summary>
/// 브레스 위치에서 불길을 일으켜 피해를 주는 개체.
/// </summary>
public class RedSpinelDragonBreath_Trigger : ActorScript, ITriggerScript {
    
    #region ITriggerScript implementation
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }
    
    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    /// <summary>
    /// Very short 0.01 second life with a 0.5 second repeat time; all damage is dealt in OnEnter.
    /// </summary>
    public float LifeTime { get { return 0.01f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0.5f; } }
    public float DelayTime { get { return 0.0f; } }

    /// <summary>
    /// Counts the characters this trigger has already hit; OnBegin resets it to 0, so each trigger
    /// instance damages one character at most.
    /// </summary>
    private int characterCount;

    public void OnBegin() {
        characterCount = 0;
    }
    
    public void OnStart() {
        PlayEffectOnce(Trigger.gameObject, "fx_mt_boss_spineldragon_firestrike_01");
    }
    
    public void OnUpdate() { }
    public void OnEnd() { }
    public void OnEnter(GameObject visitor) {

        int damageRatio = Parameters[0];
        
        Character character = visitor.GetComponent<Character>();
        // Visitors with a Character component are hit only while characterCount is 0, so only the
        // first such visitor to enter takes damage. Visitors without one are always hit: two
        // characters and a tower entering gives two hits, the first character and the tower.
        if (null != character) {

            if (characterCount == 0) {
                HitTarget(visitor, damageRatio, HitReason.Skill);
                ++characterCount;
            }
        } else {
            // 타워 처리
            HitTarget(visitor, damageRatio, HitReason.Skill);
        }
        
        // The effect and sound play for every entering visitor, including characters that were not
        // damaged.
        PlayEffectOnce(visitor, "fx_common_hit_fire_01");
        PlaySound("sfx_common_fire_skill_01");
    }

    public void OnLeave(GameObject visitor) { }

    public void OnRepeat(GameObject[] visitors) { }
    
    public void OnDestroy(GameObject[] visitors) {
        
        
    }
    #endregion
}

/// <summary>
/// 브레스로 타겟을 추적하는 트리거가 설치되는 곳에 만들어질 트리거를 생성한다.
/// </summary>
public class RedSpinelDragonBreath_Trigger01 : ActorScript, ITriggerScript {
    
    #region ITriggerScript implementation
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }

    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    public float LifeTime { get { return 4.0f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0.0f; } }
    public float DelayTime { get { return 0.0f; } }

    public void OnBegin() { }
    
    public void OnStart() {
        // Plays the first warning effect only; like the other numbered triggers, it lasts 4
        // seconds and deals no damage.
        PlayEffectOnce(Trigger.gameObject, "fx_mt_boss_spineldragon_warning_01");
    }
    
    public void OnUpdate() { }
    public void OnEnd() { }
    public void OnEnter(GameObject visitor) { }
    public void OnLeave(GameObject visitor) { }
    public void OnRepeat(GameObject[] visitors) { }
    public void OnDestroy(GameObject[] visitors) { }
    #endregion
}
