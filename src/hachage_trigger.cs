/*
 * A trigger lasting 1.4 s that deals small hits on each 0.2 s repeat and one heavy hit when it
 * ends. Repeats deal a tenth of slot 0 to every visitor. When the trigger is destroyed, each
 * remaining visitor takes the full slot 0 and is pushed back. OnStart hits the entries of
 * m_visitors using slot 2.
 */
using Shared;
using SharedEngine.Game;
using System.Collections.Generic;
using UnityEngine;

internal class Hachage_Trigger : ActorScript, ITriggerScript
{
    private List<GameObject> m_visitors = new List<GameObject>();

    public Hachage_Trigger() { }

    #region ITriggerScript implementation
    public GameObject OwnerObject { set { SetOwner(value); } }
    public Trigger Trigger { get; set; }
    public int[] Parameters { get; set; }
    public bool IsAutoMove { get { return false; } }
    public bool IsDestroyAtMaxVisitor { get { return true; } }
    public float LifeTime { get { return 1.4f; } }
    public int MaxVisitorCount { get { return 0; } }
    public Relation Relation { get { return Relation.Enemy; } }
    public float RepeatTime { get { return 0.2f; } }
    public float DelayTime { get { return 0f; } }

    public void OnBegin() { }
    public void OnStart()
    {
        foreach (GameObject visitor in m_visitors)
        {
            HitTarget(visitor, Parameters[2], HitReason.Skill, true);
        }
    }
    public void OnUpdate() { }
    public void OnEnd() { }
    public void OnEnter(GameObject visitor)
    {
    }
    public void OnLeave(GameObject visitor)
    {
    }
    public void OnRepeat(GameObject[] visitors)
    {
        if (visitors.Length == 0)
            return;

        int damageRatio = Parameters[0];
        // The effect plays once per repeat, while the hit sound plays once for each visitor.
        PlayEffectOnce("fx_mt_boss_chef_ hachage_01");
        foreach (GameObject visitor in visitors)
        {
            PlaySound("sfx_common_hit_blunt_01");
            // This is integer division: a ratio of 25 gives 2, and any ratio below 10 gives 0.
            HitTarget(visitor, damageRatio / 10, HitReason.Skill, true);
        }
    }
    public void OnDestroy(GameObject[] visitors)
    {
        // With no visitors at the end, neither the final effect nor any hit plays.
        if (visitors.Length == 0)
            return;

        int damageRatio = Parameters[0];
        // This is the vector (0,0,-1). Each visitor gets a move of 5 units along it over 0.2 s.
        Vector3 back = Vector3.zero;
        back.z = -1f;
        PlayEffectOnce("fx_mt_boss_woodbig_slap_01");
        foreach (GameObject visitor in visitors)
        {
            // The component is only used to reach its gameObject, the same object as visitor.
            MRCharacter mcharacter = visitor.GetComponent<MRCharacter>();
            PlaySound("sfx_common_sword2h_attack_01");
            HitTarget(visitor, damageRatio, HitReason.Skill, true);
            CreateMoveEvent(mcharacter.gameObject, back, 5f, 0.2f, 0f);
        }
    }
    #endregion
}
