/*
 * Enemy-facing area trigger created by ArrowRain. It damages each enemy as it enters and, on every
 * repeat tick, each enemy inside that is not dead. Damage ratio, lifetime and repeat interval come
 * from the parameter array indexed through ArrowRain.Index. The two time values are stored as
 * whole tenths of a second.
 */
using UnityEngine;
using SharedEngine.Game;

class ArrowRain_Trigger : ActorScript, ITriggerScript
{
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }

    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    /// <summary>
    /// The stored integer is divided by 10f. For example, 20 gives 2.0 seconds, and RepeatTime
    /// below is scaled the same way.
    /// </summary>
    public float LifeTime { get { return Parameters[(int)ArrowRain.Index.LifeTime] / 10f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return Parameters[(int)ArrowRain.Index.RefeatTime] / 10f; } }
    public float DelayTime { get { return 0f; } }

    public void OnBegin() { }
    public void OnStart() { }
    public void OnUpdate() { }
    public void OnEnd() { StopEffect(); }

    public void OnEnter(GameObject visitor)
    {
        // Entering enemies take the same DamageRatio as a repeat tick, so a new arrival is hit
        // immediately rather than waiting for the next tick.
        var d = Parameters[(int)ArrowRain.Index.DamageRatio];
        HitTarget(visitor, d, HitReason.Skill);
        PlayEffectOnce(visitor, Actor.HitEffect2);
        PlaySound(Actor.HitSound);
    }

    public void OnLeave(GameObject visitor) { }

    public void OnRepeat(GameObject[] visitors)
    {
        // An empty visitor array ends the tick early.
        if (visitors.Length <= 0)
            return;
        var d = Parameters[(int)ArrowRain.Index.DamageRatio];
        foreach (var visitor in visitors) {
            var character = visitor.GetComponent<MRCharacter>();
            // Visitors whose MRCharacter reports IsDead are skipped and get no hit, effect or
            // sound.
            if (character.IsDead)
                continue;
            HitTarget(visitor, d, HitReason.Skill);
            PlayEffectOnce(visitor, Actor.HitEffect2);
            PlaySound(Actor.HitSound);
        }
    }

    public void OnDestroy(GameObject[] visitors) { }
}
