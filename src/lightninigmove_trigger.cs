/*
 * The damage area left by the teleport strike. Its lifetime and repeat interval come from slots 1
 * and 2 in tenths of a second. An enemy is hit once on entering and again on each repeat, using
 * slot 0 and playing the actor's hit effect and sound each time. Dead visitors are skipped only on
 * repeats, and the effect is stopped when the trigger ends.
 */
using Shared;
using SharedEngine.Game;
using UnityEngine;

internal class LightninigMove_Trigger : ActorScript, ITriggerScript
{
    public LightninigMove_Trigger() { }

    #region ITriggerScript implementation
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }
    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    /// <summary>
    /// For example, 15 gives 1.5 s. Likewise, slot 2 set to 5 gives a 0.5 s repeat.
    /// </summary>
    public float LifeTime { get { return Parameters[1] / 10f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return Parameters[2] / 10f; } }
    public float DelayTime { get { return 0f; } }

    public void OnBegin() { }
    public void OnStart() { }
    public void OnUpdate()
    {
    }
    public void OnEnd()
    {
        StopEffect();
    }
    public void OnEnter(GameObject visitor)
    {
        // This entry hit adds to the repeat hits, so an enemy inside at the first repeat takes
        // damage twice.
        int damageRatio = Parameters[0];
        HitTarget(visitor, damageRatio, HitReason.Skill, true);

        // The visual effect comes from the actor's HitEffect2 and plays on the visitor being hit.
        PlayEffectOnce(visitor, Actor.HitEffect2);
        PlaySound(Actor.HitSound);
    }
    public void OnLeave(GameObject visitor)
    {
    }
    public void OnRepeat(GameObject[] visitors)
    {
        if (visitors.Length == 0)
            return;

        int damageRatio = Parameters[0];
        foreach (GameObject visitor in visitors)
        {
            MRCharacter mcharacter = visitor.GetComponent<MRCharacter>();
            // Dead visitors are skipped here, but OnEnter does not check for death.
            if (mcharacter.IsDead)
                continue;
            HitTarget(visitor, damageRatio, HitReason.Skill, true);
            PlayEffectOnce(visitor, Actor.HitEffect2);
            PlaySound(Actor.HitSound);
        }
    }
    public void OnDestroy(GameObject[] visitors)
    {

    }
    #endregion
}
