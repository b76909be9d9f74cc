/*
 * A trigger that moves forward with the actor and damages enemies, then hands over to a second
 * trigger. It lasts 0.5 s and repeats every 0.2 s. When it starts, it creates a 15-unit move and
 * plays a sound. Each update it snaps back to the actor's position. Enemies are hit once on
 * entering and again on each repeat while inside, with slot 0 as the ratio. When destroyed, it
 * creates the named follow-up trigger.
 */
using Shared;
using SharedEngine.Game;
using UnityEngine;

internal class RoleAttack_Trigger : ActorScript, ITriggerScript
{
    public RoleAttack_Trigger() { }

    #region ITriggerScript implementation
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }
    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return false; } }
    public float LifeTime { get { return 0.5f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0.2f; } }
    public float DelayTime { get { return 0f; } }

    public void OnBegin() { }
    public void OnStart()
    {
        // The move lasts 0.5 s, the same as LifeTime, so it spans the trigger's whole life.
        CreateMoveEvent(Vector3.forward, 15f, 0.5f);
        PlaySound("sfx_pc_knight_tornado_01");
    }
    public void OnUpdate()
    {
        // Without this the trigger would stay where it was created while the actor moves away.
        Trigger.transform.position = Actor.transform.position;
    }
    public void OnEnd()
    {
    }
    public void OnEnter(GameObject visitor)
    {
        // Slot 0 is the damage here, so an enemy that enters is hit right away and again on later
        // repeats.
        int damageRatio = Parameters[0];
        HitTarget(visitor, damageRatio, HitReason.Skill, true);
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
            // Dead visitors are skipped on repeats only; OnEnter has no such check.
            if (mcharacter.IsDead)
                continue;
            HitTarget(mcharacter, damageRatio, HitReason.Skill, true);
        }
    }
    public void OnDestroy(GameObject[] visitors)
    {
        // This runs whether or not any visitors remain.
        CreateTrigger("t_skill_roleattack_02");
    }
    #endregion
}
