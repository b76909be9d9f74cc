/*
 * Short-lived trigger against enemies for a light strike: each enemy that enters gets
 * OneLight_Buff with this trigger's Parameters, and each visitor handed to OnDestroy takes
 * Parameters[0] as skill damage.
 */
using UnityEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

class OneLight_Trigger : ActorScript, ITriggerScript {
    public GameObject OwnerObject {
        set { SetOwner(value); }
    }

    public Trigger Trigger { get; set;}

    public int[] Parameters { get; set; }
    public bool IsAutoMove { get { return false; } } 
    public bool IsDestroyAtMaxVisitor { get { return false; } } 
    public float LifeTime { get { return 0.4f;} }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0.0f; } }
    public float DelayTime { get { return 0.0f;} }

    public void OnBegin() {
    }

    public void OnStart() {
    }

    public void OnUpdate() {
    }

    public void OnEnd() {
        StopEffect();
    }

    public void OnEnter(GameObject visitor) {
        // The buff reads index 1 of this same array as its duration in tenths of a second, so one
        // array drives both the damage and the freeze time.
        AddBuff(visitor, "OneLight_Buff", Parameters);
    }

    public void OnLeave(GameObject visitor) {
    }

    public void OnRepeat(GameObject[] visitors) {
    }

    public void OnDestroy(GameObject[] visitors) {
        int damage = Parameters[0];
        PlayEffectOnce("fx_cm_skill_yosi_02");
        foreach (GameObject visitor in visitors) {
            // EnableTargetAI is called after the hit on each visitor; the buff's own End also
            // re-enables AIStateManager.
            HitTarget(visitor, damage, HitReason.Skill, true);
            PlayEffectOnce(visitor, Actor.HitEffect2);
            EnableTargetAI(visitor);
        }
    }
}
