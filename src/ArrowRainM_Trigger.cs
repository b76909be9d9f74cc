/*
 * Enemy-facing area trigger that damages each enemy as it enters. Then, on every repeat tick, it
 * damages each enemy inside whose character is not dead. Damage ratio, lifetime and repeat
 * interval come from the parameter array passed by the skill. That array is indexed through
 * ArrowRain.Index. Lifetime and repeat interval are stored as whole tenths of a second.
 */
using UnityEngine;
using SharedEngine.Game;

class ArrowRainM_Trigger : ActorScript, ITriggerScript
{
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }

    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    /// <summary>
    /// Dividing by 10f turns the integer into seconds. For example, a stored 35 gives a 3.5-second
    /// lifetime, and the same scaling applies to RepeatTime.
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
        // Entry damage uses the same DamageRatio slot as the repeat ticks, so an enemy walking in
        // is hit at once and then again on each tick.
        var d = Parameters[(int)ArrowRain.Index.DamageRatio];
        HitTarget(visitor, d, HitReason.Skill);
        PlayEffectOnce(visitor, Actor.HitEffect2);
        PlaySound(Actor.HitSound);
    }

    public void OnLeave(GameObject visitor) { }

    public void OnRepeat(GameObject[] visitors) 
    {
        // A tick with no enemies inside does nothing, so no parameter lookup happens.
        if (visitors.Length <= 0)
            return;
        var d = Parameters[(int)ArrowRain.Index.DamageRatio];
        foreach (var visitor in visitors) {
            var character = visitor.GetComponent<MRCharacter>();
            // Dead characters still listed as visitors are skipped, so they get no hit, effect or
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
