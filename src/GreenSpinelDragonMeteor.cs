/*
 * Runs a boss meteor skill and the triggers it uses. GreenSpinelDragonMeteor caches sixteen named
 * scene markers in Begin. Its coroutine then draws fifteen marker numbers at random and spawns
 * Property.trigger at each one, 0.2 seconds apart. GreenSpinelDragonMeteor_Trigger shows a warning
 * effect and a falling effect; when it is destroyed it damages, knocks down and moves every
 * visitor it holds. The two breath trigger classes only play a warning effect at their own
 * position and deal no damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine.Game;
using SharedEngine.Command;
using SharedEngine.Tables;

/// <summary>
/// 브레스로 타겟을 추적하는 트리거가 설치되는 곳에 만들어질 트리거를 생성한다.
/// </summary>
public class GreenSpinelDragonBreath_Trigger02 : ActorScript, ITriggerScript {
    
    #region ITriggerScript implementation
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }

    /// <summary>
    /// Fixed settings: the trigger is stationary, lasts 4 seconds, reacts to enemies, and has no
    /// repeat interval and no start delay.
    /// </summary>
    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    public float LifeTime { get { return 4.0f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0.0f; } }
    public float DelayTime { get { return 0.0f; } }

    public void OnBegin() { }
    
    public void OnStart() {
        // Only plays the warning effect once at the trigger's own object; every visitor callback
        // is empty, so this trigger has no gameplay effect.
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
public class GreenSpinelDragonBreath_Trigger03 : ActorScript, ITriggerScript {
    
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
        // Same as Trigger02 except that it plays the third warning effect.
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
/// Begin must run before Coroutine, because Coroutine indexes m_meteorPosList, which only Begin
/// fills.
/// </summary>
public class GreenSpinelDragonMeteor : ActorScript, ISkillScript {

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
    /// Number of markers looked up by name, MeteorPos1 through MeteorPos16; GetPosList draws from
    /// the same range 1..16.
    /// </summary>
    const int MeteorDummyCount = 16;
    /// <summary>
    /// Marker cache: index i holds the object named MeteorPos{i+1}, so marker number n sits at
    /// index n - 1.
    /// </summary>
    List<GameObject> m_meteorPosList = new List<GameObject>();

    public void Begin() {
        // Fills the cache only while it is empty, so the name lookups run once per script instance
        // and later casts reuse the stored objects.
        if(m_meteorPosList.Count == 0) {
            for(int i = 0; i < MeteorDummyCount; ++i) {
                // GameObject.Find returns null when no active object has the name, and that null
                // is stored in the list as is.
                GameObject obj = GameObject.Find(string.Format("MeteorPos{0}", i + 1));
                m_meteorPosList.Add(obj);
            }
        }
    }

    public void Update() { }

    public void End() {
        StopEffect();
    }

    public IEnumerator<CoroutinePhase> Coroutine() {
        // Draws 15 of the 16 marker numbers. Each spawn is followed by a 0.2 second wait, so
        // applySFX plays 15 × 0.2 = 3.0 seconds after the first meteor trigger is created.
        List<int> temp = GetPosList(15);
        foreach (int position in temp) {
            // Converts the 1-based marker number to a list index; for example, a roll of 5 uses
            // m_meteorPosList[4], the object named MeteorPos5.
            CreateTrigger(Property.trigger, m_meteorPosList[position - 1].transform.position, Property.parameters);
            yield return Suspend.Do(0.2f);
        }
        PlaySound(Property.applySFX);
    }
    
    private List<int> GetPosList(int count) {
        Probability probability = new Probability();
        
        // Every marker number from 1 to 16 enters the pool with the same weight of 1.
        for (int i = 0; i < MeteorDummyCount; ++i) {
            probability.Add(i + 1, 1);
        }
        
        // 가중치에 의해서 랜덤하게 선택되어진 데이터
        List<int> poss = new List<int>();
        
        for (int i = 0; i < count; ++i) {
            // 확률에 의해서 얻어진 값
            int roll = probability.ThrowDice<int>();
            poss.Add(roll);

            // 가중치를 계산하지 않고 바로 count 만큼 처리를 하기 위해 딱 한번만 ThrowDice를 호출
            probability.ThrowDice<int>();
            
            // Each pass keeps the first roll and makes one more ThrowDice call whose result is
            // discarded. Only the kept roll is then removed from the pool before the next pass.
            probability.Remove(roll);
        }
        
        return poss;
    }
    #endregion
}

/// <summary>
/// 지면으로 떨어지는 메테오의 개체.
/// </summary>
public class GreenSpinelDragonMeteor_Trigger : ActorScript, ITriggerScript {
    
    #region ITriggerScript implementation
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }

    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    /// <summary>
    /// Lasts 1.3 seconds after a 0.3 second start delay; damage is applied only in OnDestroy, to
    /// the visitors passed in there.
    /// </summary>
    public float LifeTime { get { return 1.3f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0.0f; } }
    public float DelayTime { get { return 0.3f; } }
    
    public void OnBegin() {
        
        // OnBegin shows the ground warning; OnStart then shows the falling meteor.
        PlayEffectOnce(Trigger.gameObject, "fx_mt_boss_spineldragon_meteowarning_03");
    }
    
    public void OnStart() {
        
        PlayEffectOnce(Trigger.gameObject, "fx_mt_boss_spineldragon_meteo_03");
    }
    
    public void OnUpdate() {

    }

    public void OnEnd() { }

    public void OnEnter(GameObject visitor) { }

    public void OnLeave(GameObject visitor) { }

    public void OnRepeat(GameObject[] visitors) { }
    
    public void OnDestroy(GameObject[] visitors) {
        
        PlayEffectOnce(Trigger.gameObject, "fx_mt_boss_spineldragon_meteoexplo_03");
        
        // Parameters[0] is the slot named by Index.DamageRatio.
        int damageRatio = Parameters[0];
        
        PlaySound("sfx_common_explosion");
        // The explosion sound and the camera shake run once per destruction, even when visitors is
        // empty.
        MRUtil.ShakeCamera("strong");
        
        // Built once and shared by every CreateMoveEvent call below: x and y are 0 and z is -1.
        Vector3 pos = Vector3.zero;
        pos.z = -1.0f;
        // For each visitor: apply skill damage by ratio, force the "Down" action with a 0.3 second
        // down time, play a hit effect and start a move event.
        foreach (GameObject visitor in visitors) {
            HitTarget(visitor, damageRatio, HitReason.Skill);
            
            // 쓰러진 상태로 넣어준다.
            SetTargetAction(visitor, "Down");
            SetTargetDownTime(visitor, 0.3f);

            PlayEffectOnce(visitor, "fx_common_hit_magic_01");
            CreateMoveEvent(visitor.gameObject, pos, 1.0f, 0.2f, 0.0f);
        }
    }
    #endregion
}
