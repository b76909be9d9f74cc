/*
 * Trigger that targets enemies, lives 0.4 seconds and plays its effect when it starts. It does all
 * its work when destroyed: every visitor present then gets OneMeteor_Buff, a hit at Parameters[0]
 * and a fire hit effect. Enter, leave and repeat events do nothing.
 */
using UnityEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;


class OneMeteor_Trigger : ActorScript, ITriggerScript
{
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }
    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    public float LifeTime { get { return 0.4f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0f; } }
    public float DelayTime { get { return 0f; } }

    public void OnBegin() { }
    public void OnStart() { PlayEffectOnce("fx_mt_skill_natura_01"); }
    public void OnUpdate() { }
    public void OnEnd() { StopEffect(); }

    public void OnEnter(GameObject visitor)
    {
    }

    public void OnLeave(GameObject visitor)
    {
    }

    public void OnRepeat(GameObject[] visitors)
    {
    }

    //============================================================= ==================

    public void OnDestroy(GameObject[] visitors)
    {
		int damageRatio = Parameters[0];
		
        // The same Parameters array goes to each buff. Index 0 is read here, while the buff reads
        // indices 1 to 3 from that one array.
        foreach (var visitor in visitors)
        {
			AddBuff(visitor, "OneMeteor_Buff", Parameters);
			HitTarget(visitor, damageRatio, HitReason.Normal, true);
            PlayEffectOnce(visitor, "fx_common_hit_fire_01");
        }
    }
}
