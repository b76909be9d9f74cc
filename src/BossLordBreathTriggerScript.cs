/*
 * Enemy-relation trigger that deals damage on repeats rather than on entry. Each repeat hits every
 * visitor still alive for 100 and plays a hit effect on it. OnEnd stops the owner's effect. Its
 * settings give a 1.5 lifetime and a 0.5 repeat time, and entry, leave and destroy do nothing.
 */
using UnityEngine;
using SharedEngine.Game;

class BossLordBreathTriggerScript : ActorScript, ITriggerScript
{
    public GameObject OwnerObject
    {
        set
        {
            SetOwner(value);
        }
    }

    public Trigger Trigger
    {
        get; set;
    }

    public int[] Parameters
    {
        get; set;
    }

    public bool IsAutoMove
    {
        get { return false; }
    }

    public bool IsDestroyAtMaxVisitor
    {
        get { return false; }
    }

    public float LifeTime
    {
        get { return 1.5f; }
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
        get { return 0.5f; }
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
        // Stopping the owner's effect here keeps it from outlasting the trigger.
        StopEffect();
    }

    public void OnEnter(GameObject visitor)
    {
    }

    public void OnLeave(GameObject visitor)
    {
    }

    public void OnRepeat(GameObject[] visitors)
    {
        if (visitors.Length == 0)
            return;

        foreach (var visitor in visitors)
        {
            // Every visitor must carry an MRCharacter, since IsDead is read from it. Dead visitors
            // are skipped, so they take no further hits or effects.
            var target = visitor.GetComponent<MRCharacter>();
            if (true == target.IsDead)
                continue;

            HitTarget(target, 100, HitReason.Normal);

            PlayEffect(target.gameObject, "fx_pc_warlock_normal_hit_01");
        }
    }

    public void OnDestroy(GameObject[] visitors)
    {        
    }
}
