/*
 * Enemy-relation trigger that deals a flat 100 to each visitor on entry. It plays the owner's
 * second hit effect and hit sound only when that effect name is set. With a 0.3 lifetime and no
 * repeat, the enter hook is its only source of damage. Leave, repeat and destroy do nothing.
 */
using UnityEngine;
using SharedEngine.Game;

class DamageTriggerScript : ActorScript, ITriggerScript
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
        get { return 0.3f; }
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
        get { return 0; }
    }

    public float DelayTime
    {
        get { return 0; }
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
        // An empty HitEffect2 skips the sound too, while the 100 damage still applies.
        if (Actor.HitEffect2.Length != 0)
        {
            EffectPlayer.Play(Actor.HitEffect2, visitor.transform);
            PlaySound(Actor.HitSound);
        }
    
        HitTarget(visitor, 100, HitReason.Normal);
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
