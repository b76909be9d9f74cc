/*
 * Enemy-relation trigger with two damage hooks. OnEnter hits a visitor for 100 as it arrives.
 * OnRepeat hits every current visitor for 100 again, with an effect and sound per target. Its
 * settings give a 3 lifetime and a 0.3 repeat time.
 */
using UnityEngine;
using SharedEngine.Game;

class DamageRepeatTriggerScript : ActorScript, ITriggerScript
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
        get { return 3f; }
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
        get { return 0.3f; }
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
        // On entry, the effect and sound depend on HitEffect2 being non-empty; OnRepeat plays both
        // without that check.
        if (Actor.HitEffect2.Length != 0)
        {
            EffectPlayer.Play(Actor.HitEffect2, visitor.transform);
            PlaySound(Actor.HitSound);
        }

        HitTarget(visitor.gameObject, 100, HitReason.Normal);
    }

    public void OnLeave(GameObject visitor)
    {
    }

    public void OnRepeat(GameObject[] visitors)
    {
        if (visitors.Length == 0)
            return;

        // A visitor that stays after entering takes both hits: 100 on entry plus 100 on each
        // repeat that lists it.
        foreach (var target in visitors)
        {
            HitTarget(target, 100, HitReason.Normal);

            PlayEffectOnce(target, Actor.HitEffect2);
            PlaySound(Actor.HitSound);
        }
    }

    public void OnDestroy(GameObject[] visitors)
    {        
    }
}
