/*
 * Cancels damage while active. Begin registers ObserveHitInfo as a hit observer and End
 * unregisters it. In between, every HitInfo handed to the observer has its damage set to 0. The
 * lifetime comes from Parameters at the BuffLifeTime position of VitoryMusic.Index.
 */
using UnityEngine;
using SharedEngine.Game;
using SharedEngine.Command;
using SharedEngine.Tables;

public class VitoryMusic_Buff : ActorBuffScript, IBuffScript
{
    public HitInfo hitInfo;

    public int[] Parameters
    {
        get;
        set;
    }

    public BuffProperty Property
    {
        get;
        set;
    }

    public BaseCharacter Caster
    {
        set { SetCaster(value); }
    }

    public BaseCharacter Subject
    {
        set { SetOwner(value as MRCharacter); }
    }

    public float GetLifeTime()
    {
        // The lifetime is read from the buff's Parameters, not from its Property.
        return Parameters[(int)VitoryMusic.Index.BuffLifeTime];
    }

    public float GetRepeatTime()
    {
        return 0f;
    }

    public bool IsUpdate
    {
        get { return false; }
    }

    public string PropertyName
    {
        get { return string.Empty; }
    }

    public void Begin()
    {
        AddHitObserver(new HitObserver(ObserveHitInfo));
    }

    public void Repeat()
    {
    }

    public void Update()
    {
    }

    public void End()
    {
        // A new delegate built from the same method and instance compares equal to the one added
        // in Begin, so a removal that matches delegates by equality finds it.
        RemoveHitObserver(new HitObserver(ObserveHitInfo));
    }

    /// <summary>
    /// Because hitInfo is passed by ref, setting damage changes the caller's copy. All other fields
    /// are left as they are.
    /// </summary>
    public void ObserveHitInfo(ref HitInfo hitInfo)
    {
        hitInfo.damage = 0;
    }

    public void Reset()
    {
    }
}
