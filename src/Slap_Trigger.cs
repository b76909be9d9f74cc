/*
 * Trigger spawned by Slap that acts only on entry: an enemy that walks in is hit once with the
 * damage ratio, turned to face the caster, and pushed backward by the given distance over 0.3
 * seconds. Both values come from Parameters. The per-frame, repeat, leave and destroy callbacks do
 * nothing.
 */
using Shared;
using SharedEngine.Game;
using UnityEngine;

/// <summary>
/// Single-hit-on-entry knockback zone; RepeatTime 0 means OnRepeat is empty.
/// </summary>
internal class Slap_Trigger : ActorScript, ITriggerScript
{
    public Slap_Trigger()
    {
    }

    #region ITriggerScript implementation
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }
    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    public float LifeTime { get { return 0.5f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0f; } }
    public float DelayTime { get { return 0f; } }

    public void OnBegin() { }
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
        // Parameters must hold at least two values, in the order of Slap.Index: the damage ratio
        // first, then the distance.
        int damageRatio = Parameters[0];
        // Distance is in whole units.
        float distance = Parameters[1];
        Vector3 back = Vector3.zero;
        // A unit vector pointing back along z; the distance is passed separately to the move
        // event.
        back.z = -1f;
        PlaySound("sfx_common_sword2h_attack_01");
        HitTarget(visitor, damageRatio, HitReason.Skill, true);
        // Faces the visitor toward the caster so the local back push moves it away.
        visitor.transform.forward = Actor.transform.position - visitor.transform.position;
        // Pushes over 0.3 seconds.
        CreateMoveEvent(visitor.gameObject, back, distance, 0.3f, 0f);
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
    #endregion
}
