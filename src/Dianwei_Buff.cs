/*
 * A damage-immunity buff. Begin registers ObserveHitInfo as a hit observer and End removes it, and
 * in between every observed hit has its damage set to 0. The lifetime comes from Parameters[0],
 * with no repeat and no per-frame update.
 */
using UnityEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.Tables;
using SharedEngine;

public class Dianwei_Buff : ActorBuffScript, SharedEngine.Game.IBuffScript
{
	public int[] Parameters { get; set; }
	public BuffProperty Property { get; set; }
	public SharedEngine.Game.BaseCharacter Caster { set { SetCaster(value); } }
	public SharedEngine.Game.BaseCharacter Subject { set { SetOwner(value as MRCharacter); } }

    public HitInfo hitInfo;
    /// <summary>
    /// The integer at index 0 is converted to float. Dianwei passes its BuffLifeTime here.
    /// </summary>
    public float GetLifeTime() { return Parameters[0]; }
	public float GetRepeatTime() { return 0f; }
	public bool IsUpdate { get { return false; } }
    public string PropertyName { get { return ""; } }

    public void Begin()
    {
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
        // This removes the same method Begin added. Without it, hits would keep being zeroed after
        // the buff ends.
        RemoveHitObserver(ObserveHitInfo);
    }

    public void ObserveHitInfo(ref HitInfo hitInfo)
    {       
        // hitInfo is passed by ref, so the caller sees a damage of 0 for the hit.
        hitInfo.damage = 0;
    }

    public void Reset()
	{
	}
}
