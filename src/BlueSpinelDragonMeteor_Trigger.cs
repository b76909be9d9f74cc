/*
 * Meteor impact trigger. It plays a warning effect at begin and the falling effect at start.
 * Damage comes only when the trigger is destroyed after its 1.3-second lifetime, not on enter. At
 * that point it plays the explosion, shakes the camera, and hits every visitor it holds at that
 * moment.
 */
using UnityEngine;
using SharedEngine.Game;

public class BlueSpinelDragonMeteor_Trigger : ActorScript, ITriggerScript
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

    public float LifeTime
    {
        // Sets the time from spawn to impact, because damage happens in OnDestroy.
        get { return 1.3f; }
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
        PlayEffectOnce(Trigger.gameObject, "fx_mt_boss_spineldragon_meteowarning_02");
    }

    public void OnStart()
    {
        PlayEffectOnce(Trigger.gameObject, "fx_mt_boss_spineldragon_meteo_02");
    }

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

    public void OnRepeat(GameObject[] visitors)
    {
    }

    public void OnDestroy(GameObject[] visitors)
    {
        PlayEffectOnce(Trigger.gameObject, "fx_mt_boss_spineldragon_meteoexplo_02");

        // The first parameter is the damage ratio for every visitor caught in the blast.
        int damageRatio = Parameters[0];

        PlaySound("sfx_common_explosion");
        MRUtil.ShakeCamera("strong");

        // Every visitor gets the same fixed target point (0, 0, -1), built once before the loop.
        Vector3 targetPos = Vector3.zero;
        targetPos.z = -1f;

        foreach (GameObject visitor in visitors)
        {
            // For each visitor, in this order: damage, the Down action with a 0.3-second down
            // time, the hit effect, then the move event.
            HitTarget(visitor, damageRatio, HitReason.Skill);
            SetTargetAction(visitor, "Down");
            SetTargetDownTime(visitor, 0.3f);
            PlayEffectOnce(visitor, "fx_common_hit_magic_01");
            CreateMoveEvent(visitor.gameObject, targetPos, 1f, 0.2f);
        }
    }
}
