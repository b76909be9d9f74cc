/*
 * Short-lived friendly area lasting 1.2 seconds with no repeat tick. Each friendly character that
 * enters gets Zhouyu_Buff02, which is given the trigger's own parameter array.
 */
using UnityEngine;
using SharedEngine.Game;

class Zhouyu_Trigger02 : ActorScript, ITriggerScript
{
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }

    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    public float LifeTime { get { return 1.2f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Friend; } }
    public float RepeatTime { get { return 0f; } }
    public float DelayTime { get { return 0f; } }

    public void OnBegin() { }
    public void OnStart() { }
    public void OnUpdate() { }
    public void OnEnd() { }

    public void OnEnter(GameObject visitor) {
        // Parameters is passed unchanged, so the buff reads the same values the trigger was
        // created with.
        AddBuff(visitor, "Zhouyu_Buff02", Parameters);
    }

    public void OnLeave(GameObject visitor) { }

    public void OnRepeat(GameObject[] visitors) { }

    public void OnDestroy(GameObject[] visitors) { }
}
