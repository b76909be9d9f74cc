/*
 * Damage trigger placed at a breath position that hits enemies as they enter. OnBegin resets a
 * per-trigger counter. OnEnter uses that counter so only the first visitor with a Character
 * component is hit, while visitors without one are hit every time they enter. Every visitor still
 * gets the hit effect and sound, whether or not it was damaged. Its lifetime is 0.01 seconds.
 */
using UnityEngine;
using SharedEngine.Game;

public class BlueSpinelDragonBreath_Trigger : ActorScript, ITriggerScript
{
    /// <summary>
    /// Counts Character visitors hit since OnBegin, which keeps such hits to one per trigger.
    /// </summary>
    private int m_characterCount = 0;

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

    public float LifeTime
    {
        get { return 0.01f; }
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
        get { return 0.5f; }
    }

    public float DelayTime
    {
        get { return 0f; }
    }

    public void OnBegin()
    {
        m_characterCount = 0;
    }

    public void OnStart()
    {
        PlayEffectOnce(Trigger.gameObject, "fx_mt_boss_spineldragon_icewave_01");
    }

    public void OnUpdate()
    {
    }

    public void OnEnd()
    {
    }

    public void OnEnter(GameObject visitor)
    {
        // The first parameter is used as the damage ratio for every hit.
        int damageRatio = Parameters[0];

        Character chr = visitor.GetComponent<Character>();
        if (null != chr)
        {
            // For example, if three Character visitors enter, the first is hit and the count
            // becomes 1. The other two get only the effect and sound.
            if (m_characterCount == 0)
            {
                HitTarget(visitor, damageRatio, HitReason.Skill);
                ++m_characterCount;
            }
        }
        else
        {
            HitTarget(visitor, damageRatio, HitReason.Skill);
        }

        PlayEffectOnce(visitor, "fx_common_hit_water_01");
        PlaySound("sfx_common_water.skill_01");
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
