/*
 * A damaging aura that stays on the actor. It moves to the actor's position every update, repeats
 * once per second, and lives for slot 1 seconds. Each repeat hits every living visitor with slot 0
 * as the ratio. The effect is stopped when the trigger ends.
 */
using Shared;
using SharedEngine.Game;
using UnityEngine;

internal class LightningShield_Trigger : ActorScript, ITriggerScript
{
    public LightningShield_Trigger() { }

    #region ITriggerScript implementation
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }
    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    /// <summary>
    /// Slot 1 is read directly as seconds. A value of 5 gives a 5-second life with a hit pass every
    /// 1 s.
    /// </summary>
    public float LifeTime { get { return Parameters[1]; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 1f; } }
    public float DelayTime { get { return 0f; } }

    public void OnBegin() { }
    public void OnStart() { }
    public void OnUpdate()
    {
        // This keeps the aura centered on the actor as it moves.
        Trigger.transform.position = Actor.transform.position;
    }
    public void OnEnd()
    {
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
        // An empty visitor array returns early.
        if (visitors.Length == 0)
            return;

        int damageRatio = Parameters[0];
        foreach (GameObject visitor in visitors)
        {
            MRCharacter mcharacter = visitor.GetComponent<MRCharacter>();
            // Dead visitors are skipped so they take no further hits.
            if (mcharacter.IsDead)
                continue;
            HitTarget(mcharacter, damageRatio, HitReason.Skill, true);            
        }
    }
    public void OnDestroy(GameObject[] visitors)
    {

    }
    #endregion
}
