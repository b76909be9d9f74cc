/*
 * An area trigger that lasts 0.2 seconds and reacts to enemies. Each visitor that enters takes
 * skill damage from the damage-ratio slot, is knocked down for 0.1 seconds and starts a move event
 * toward a fixed point.
 */
using System;
using SharedEngine;
using SharedEngine.Game;
using UnityEngine;

class SheepBomb_Trigger : ActorScript, ITriggerScript
{
    public GameObject OwnerObject
    {
        set { SetOwner(value); }
    }

    public Trigger Trigger
    {
        get;
        set;
    }

    public int[] Parameters
    {
        get;
        set;
    }

    public bool IsAutoMove
    {
        get { return false; }
    }

    public bool IsDestroyAtMaxVisitor
    {
        get { return false; }
    }

    /// <summary>
    /// Because the life is this short, only visitors that enter within 0.2 seconds are hit.
    /// </summary>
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
        int damageRatio = Parameters[(int)SheepBomb.Index.DamageRatio];

        // The move destination is (0, 0, -1); it is built once per call and is the same for every
        // visitor.
        Vector3 position = Vector3.zero;
        position.z = -1f;

        // The sound plays before the dead check, so it sounds for every visitor that enters, dead
        // or not.
        PlaySound("sfx_common_explosion");

        MRCharacter targetCharacter = visitor.GetComponent<MRCharacter>();
        // Dead visitors get no hit, no knockdown and no move.
        if (targetCharacter.IsDead == true)
        {
            return;
        }

        HitTarget(visitor, damageRatio, HitReason.Skill, true);
        // The down action and its 0.1-second down time are set before the move event starts.
        SetTargetAction(visitor, "Down");
        SetTargetDownTime(visitor, 0.1f);

        CreateMoveEvent(visitor.gameObject, position, 2f, 0.3f, 0f);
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
