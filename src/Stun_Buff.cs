/*
 * Puts the owner into the "Stun" action at Begin, then switches to "EndStun" and stops the effect
 * at End; the lifetime comes from Parameters[0] rather than a fixed number.
 */
using UnityEngine;
using SharedEngine.Game;

/// <summary>
/// 기절 버프
/// </summary>
public class Stun_Buff : ActorBuffScript, SharedEngine.Game.IBuffScript
{
    public int[] Parameters { get; set; }

    public SharedEngine.Tables.BuffProperty Property { get; set; }

    public SharedEngine.Game.BaseCharacter Caster{
        set{
            this.SetCaster(value);
        }
    }

    public SharedEngine.Game.BaseCharacter Subject{
        set{
            this.SetOwner(value as MRCharacter);
        }
    }

    public HitInfo hitInfo;

    public float GetLifeTime()
    {
        // Parameters must be set and non-empty before this is called, or it throws; the int is
        // widened to float, so 3 gives 3.0.
        return Parameters[0];
    }

    public float GetRepeatTime()
    {
        return 0;
    }

    public bool IsUpdate
    {
        get
        {
            return false;
        }
    }

    public string PropertyName
    {
        get
        {
            return string.Empty;
        }
    }

    public void Begin()
    {
        this.SetAction("Stun");
    }

    public void Repeat()
    {
    }

    public void Update()
    {
    }

    public void End()
    {
        this.SetAction("EndStun");
        this.StopEffect();
    }

    public void Reset()
    {
    }
}
