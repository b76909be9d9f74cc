/*
 * Runs a boss meteor skill: it caches sixteen named markers, draws fifteen marker numbers, and
 * spawns Property.trigger at each one with a 0.2 second gap before playing applySFX.
 * RedSpinelDragonMeteor_Trigger shows a warning effect and a falling effect. When destroyed, it
 * plays an explosion, shakes the camera, and damages, knocks down and moves every visitor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SharedEngine.Game;
using SharedEngine.Command;
using SharedEngine.Tables;

/// <summary>
/// Begin has to run before Coroutine, since Coroutine reads marker positions from the list that
/// Begin fills.
/// </summary>
public class RedSpinelDragonMeteor : ActorScript, ISkillScript {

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

    const int MeteorDummyCount = 16;
    List<GameObject> m_meteorPosList = new List<GameObject>();

    public void Begin() {
        // The lookup happens only while the list is empty; MeteorPos{i+1} lands at index i, and a
        // name with no active object stores null.
        if(m_meteorPosList.Count == 0) {
            for(int i = 0; i < MeteorDummyCount; ++i) {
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
        // 15 spawns × 0.2 seconds puts applySFX 3.0 seconds after the first spawn; a roll of 7
        // uses index 6, the object named MeteorPos7.
        List<int> temp = GetPosList(15);
        foreach (int position in temp) {
            CreateTrigger(Property.trigger, m_meteorPosList[position - 1].transform.position, Property.parameters);
            yield return Suspend.Do(0.2f);
        }
        PlaySound(Property.applySFX);
    }
    
    private List<int> GetPosList(int count) {
        Probability probability = new Probability();
        
        for (int i = 0; i < MeteorDummyCount; ++i) {
            probability.Add(i + 1, 1);
        }
        
        // 가중치에 의해서 랜덤하게 선택되어진 데이터
        List<int> poss = new List<int>();
        
        // Each pass keeps one roll from the equal-weight pool of 1..16, makes one more ThrowDice
        // call whose result is unused, and removes only the kept roll.
        for (int i = 0; i < count; ++i) {
            // 확률에 의해서 얻어진 값
            int roll = probability.ThrowDice<int>();
            poss.Add(roll);

            // 가중치를 계산하지 않고 바로 count 만큼 처리를 하기 위해 딱 한번만 ThrowDice를 호출
            probability.ThrowDice<int>();
            
            probability.Remove(roll);
        }
        
        return poss;
    }
    #endregion
}

/// <summary>
/// 지면으로 떨어지는 메테오의 개체.
/// </summary>
public class RedSpinelDragonMeteor_Trigger : ActorScript, ITriggerScript {
    
    #region ITriggerScript implementation
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }

    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    public float LifeTime { get { return 1.3f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0.0f; } }
    /// <summary>
    /// Starts with no delay and lasts 1.3 seconds; damage is applied only in OnDestroy.
    /// </summary>
    public float DelayTime { get { return 0.0f; } }
    
    public void OnBegin() {
        
        PlayEffectOnce(Trigger.gameObject, "fx_mt_boss_spineldragon_meteowarning_01");
    }
    
    public void OnStart() {
        
        PlayEffectOnce(Trigger.gameObject, "fx_mt_boss_spineldragon_meteo_01");
    }
    
    public void OnUpdate() {

    }

    public void OnEnd() { }

    public void OnEnter(GameObject visitor) { }

    public void OnLeave(GameObject visitor) { }

    public void OnRepeat(GameObject[] visitors) { }
    
    public void OnDestroy(GameObject[] visitors) {
        
        PlayEffectOnce(Trigger.gameObject, "fx_mt_boss_spineldragon_meteoexplo_01");
        
        // The damage ratio comes from Parameters[0], the slot named by Index.DamageRatio.
        int damageRatio = Parameters[0];
        
        PlaySound("sfx_common_explosion");
        // The explosion sound and the camera shake run once per destruction, even when visitors is
        // empty.
        MRUtil.ShakeCamera("strong");
        
        Vector3 pos = Vector3.zero;
        pos.z = -1.0f;
        // Every visitor gets skill damage, the "Down" action with 0.3 seconds of down time, a hit
        // effect, and a move event built from the shared vector (0, 0, -1).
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
