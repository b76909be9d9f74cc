/*
 * Second variant of the breath warning marker. It differs from the first only in the effect it
 * plays on its own game object when it starts. It has no enter, leave, repeat or destroy behaviour
 * and stays for four seconds, which lines up with the breath skill's four-second pause before
 * damage.
 */
using UnityEngine;
using SharedEngine.Game;
using SharedEngine.Command;

public class BlueSpinelDragonBreath_Trigger02 : ActorScript, ITriggerScript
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
    /// Matches the breath skill's four-second pause between the warning triggers and the damage
    /// triggers.
    /// </summary>
    public float LifeTime
    {
        get { return 4f; }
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
        PlayEffectOnce(Trigger.gameObject, "fx_mt_boss_spineldragon_warning_02"); 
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
    }
}
