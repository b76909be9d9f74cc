/*
 * Enemy-relation knockdown trigger. On entry a visitor takes the damage held in Parameters[0] and
 * is set to the Down action with a 0.3 down time. It also gets a move event with arguments 2 and
 * 0.3. The owner's second hit effect and sound play only when that effect is named. Lifetime is
 * 0.2, with no repeat or delay.
 */
using UnityEngine;
using SharedEngine.Game;


class DownTriggerScript : ActorScript, ITriggerScript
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
        // Parameters needs at least one element; with {50} the visitor takes 50.
        int target_damage = Parameters[0];
        if (Actor.HitEffect2.Length != 0)
        {
            EffectPlayer.Play(Actor.HitEffect2, visitor.transform);
            PlaySound(Actor.HitSound);
        }

        Vector3 vec = Vector3.zero;
        vec.z = -1f;

        HitTarget(visitor, target_damage, HitReason.Normal);
        // Compared with the back trigger, entry here also sets the Down action and down time, and
        // the move uses 2 in place of 4.
        SetTargetAction(visitor, "Down");
        SetTargetDownTime(visitor, 0.3f);
        CreateMoveEvent(visitor.gameObject, vec, 2f, 0.3f);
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
