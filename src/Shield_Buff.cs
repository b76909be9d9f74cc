/*
 * Absorbs incoming damage with a pool stored on the actor under the key "Shield". Begin fills the
 * pool from the caster's attack times the shield factor and registers a hit observer, each hit
 * draws the pool down, Reset refills it, and End clears it and unregisters. Editor is defined
 * here, so the calls to the Conditional ShowShield method are compiled in.
 */
#define Editor

using System;
using System.Diagnostics;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

public class Shield_Buff : ActorBuffScript, IBuffScript
{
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
        return Parameters[(int)Shield.Index.LifeTime];
    }

    public float GetRepeatTime()
    {
        return 0f;
    }

    public bool IsUpdate
    {
        get { return false; }
    }

    /// <summary>
    /// This key is the pool's slot in Actor.DynamicProperty, and Begin, Reset, End and the observer
    /// all read or write it.
    /// </summary>
    public string PropertyName
    {
        get { return "Shield"; }
    }

    public void Begin()
    {
        // For example, an attack of 50 and a factor of 3 give a pool of 150.
        Actor.DynamicProperty[PropertyName] = caster.Status.Atk * Parameters[(int)Shield.Index.Shield];
        AddHitObserver(ObserveHitInfo);
    }

    public void Repeat()
    {

    }

    public void Update()
    {

    }

    public void End()
    {
        Actor.DynamicProperty[PropertyName] = 0;
        RemoveHitObserver(ObserveHitInfo);
    }

    /// <summary>
    /// Changes hitInfo by reference. With a pool of 150, a 200-damage hit empties the pool and
    /// leaves 50 damage, while a 100-damage hit leaves 50 in the pool and 0 damage. Equal values
    /// take the second branch and leave both at 0.
    /// </summary>
    public void ObserveHitInfo(ref HitInfo hitInfo)
    {
        int shield = Actor.DynamicProperty[PropertyName];

        if (shield < hitInfo.damage)
        {
            ShowShield(shield);

            Actor.DynamicProperty[PropertyName] = 0;

            hitInfo.damage -= shield;
        }
        else
        {
            ShowShield(hitInfo.damage);

            shield -= hitInfo.damage;

            Actor.DynamicProperty[PropertyName] = shield;

            hitInfo.damage = 0;
        }
    }

    [Conditional("Editor")]
    private void ShowShield(int value)
    {
        PlayEffectOnce("fx_common_text_absorb_01");
    }

    public void Reset()
    {
        // Reset refills the pool to the full amount instead of adding to what remains.
        Actor.DynamicProperty[PropertyName] =
            caster.Status.Atk * Parameters[(int)Shield.Index.Shield];
    }
}
