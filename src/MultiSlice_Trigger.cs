/*
 * A trigger that damages enemies on every repeat. It stays in place for as long as slot 0 gives
 * and repeats at the interval from slot 1. On each repeat, every current visitor is hit with the
 * ratio in slot 2. The other callbacks do nothing, so entering the area alone deals no damage.
 */
using Shared;
using SharedEngine.Game;
using UnityEngine;

internal class MultiSlice_Trigger : ActorScript, ITriggerScript
{
    public MultiSlice_Trigger()
    {
    }

    #region ITriggerScript implementation
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }
    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    /// <summary>
    /// The int is used directly as seconds, with no division by 10: a value of 3 means a 3-second
    /// lifetime.
    /// </summary>
    public float LifeTime { get { return Parameters[0]; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return Parameters[1]; } }
    public float DelayTime { get { return 0f; } }

    public void OnBegin() { }
    public void OnStart() { }
    public void OnUpdate()
    {
    }
    public void OnEnd()
    {
    }
    public void OnEnter(GameObject visitor)
    {
    }
    public void OnLeave(GameObject visitor)
    {
    }
    /// <summary>
    /// There is no death check or empty-array guard here. An empty array just skips the loop.
    /// </summary>
    public void OnRepeat(GameObject[] visitors)
    {
        int damageRatio = Parameters[2];
        foreach (GameObject visitor in visitors)
        {
            HitTarget(visitor, damageRatio, HitReason.Skill, true);
        }
    }
    public void OnDestroy(GameObject[] visitors)
    {
    }
    #endregion
}
