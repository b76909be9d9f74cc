/*
 * Enemy-relation trigger that damages and moves whoever enters it. On each entry it deals the
 * damage held in Parameters[0] and starts a move event with arguments 4 and 0.3. It plays the
 * owner's second hit effect and hit sound only when that effect name is set. Its fixed settings
 * are a 0.2 lifetime, no repeat and no delay, and only the enter hook does any work.
 */
using UnityEngine;
using SharedEngine.Game;

class BackTriggerScript : ActorScript, ITriggerScript
{    public GameObject OwnerObject
    {
        set
        {
            SetOwner(value);
        }
    }

    public Trigger Trigger
    {
        get;set;
    }

    public int[] Parameters
    {
        get;set;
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
        get { return 0.2f; }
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
        get { return 0f; }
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
        // Parameters must hold at least one value, and the first is the damage, so {80} deals 80.
        int target_damage = Parameters[0];
        // The sound is tied to the effect: with an empty HitEffect2 neither plays, but the hit and
        // the move still happen.
        if (Actor.HitEffect2.Length != 0)
        {
            EffectPlayer.Play(Actor.HitEffect2, visitor.transform);
            PlaySound(Actor.HitSound);
        }

        Vector3 vec = Vector3.zero;
        vec.z = -1f;

        HitTarget(visitor, target_damage, HitReason.Normal);
        // The move vector is (0, 0, -1) because only z was set on the zero vector.
        CreateMoveEvent(visitor.gameObject, vec, 4f, 0.3f);
    }

    public void OnLeave(GameObject visitor)
    {
    }

    public void OnRepeat(GameObject[] visitors)
    {
    }

    public void OnDestroy(GameObject[] visitors)
    {
    }
}
