/*
 * Makes the owner wander: AI is switched off and a random move is issued at Begin and again on
 * each Repeat, then AI is switched back on at End. The lifetime of 1 second and repeat interval of
 * 0.3 seconds are fixed here, not read from Property.
 */
using UnityEngine;


/// <summary>
/// 공포 버프 랜덤 이동 행동
/// </summary>
public class Fear_Buff : ActorBuffScript, SharedEngine.Game.IBuffScript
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

    public float GetLifeTime()
    {
        return 1.0f;
    }

    public float GetRepeatTime()
    {
        return 0.3f;
    }

    public bool IsUpdate
    {
        get
        {
            return true;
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
        this.DisableAI();
        this.SetAction("MovePos");
        // The move is issued only if SetAction left Action as "MovePos"; otherwise Begin does
        // nothing further.
        if ("MovePos" == this.Action) {
            this.GoToRandomPosition(10f, 15f);
        }
    }

    public void Repeat()
    {
        this.DisableAI();
        this.SetAction("MovePos");
        if ("MovePos" == this.Action) {
            this.GoToRandomPosition(10f, 15f);
        }
    }

    public void Update()
    {
    }

    public void End()
    {
        this.EnableAI();
    }

    public void Reset()
    {
    }
}
