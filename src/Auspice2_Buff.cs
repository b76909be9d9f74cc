/*
 * Buff for an Auspice roll of 2 (10% chance). Begin lowers the owner's attack ratio by 10, and End
 * gives the same 10 back. It lasts Parameters[0], with no repeat or per-frame update.
 */
using System;
using SharedEngine.Game;
using SharedEngine.Tables;

public class Auspice2_Buff : ActorBuffScript, IBuffScript
{
    public int[] Parameters { get; set; }

    public BuffProperty Property { get; set; }

    public BaseCharacter Caster { set { SetCaster(value); } }

    public BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }


    public float GetLifeTime()
    {
        return Parameters[(int)Auspice.Index.LifeTime];
    }

    public float GetRepeatTime()
    {
        return 0f;
    }

    public bool IsUpdate { get { return false; } }

    public string PropertyName
    {
        get
        {
            return String.Empty;
        }
    }

    public void Begin()
    {
        AddAtkRatio(-10);
    }

    public void Repeat()
    {
    }

    public void Update()
    {
    }

    public void End()
    {
        // This must undo exactly what Begin took away, or the owner keeps a leftover attack ratio
        // change after the buff ends.
        AddAtkRatio(10);
    }

    public void Reset()
    {
    }
}
