/*
 * Buff that adds Parameters[1] to its owner's attack ratio in Begin and takes the same amount off
 * in End, for a lifetime of Parameters[0]. Unlike the attack speed buffs, it runs no apply step
 * after the change.
 */
using UnityEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Tables;

public class AttackUp_Buff : ActorBuffScript, IBuffScript
{
    public int[] Parameters { get; set; }

    public BuffProperty Property { get; set; }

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
        return Parameters[0];
    }

    public float GetRepeatTime()
    {
        return 0;
    }

    public bool IsUpdate
    {
        get { return false; }
    }

    public string PropertyName
    {
        get { return string.Empty; }
    }

	public int atkRatio = 0;
    public void Begin()
    {
        int ratio = Parameters[1];
		AddAtkRatio(ratio);
    }

    public void Repeat()
    {

    }

    public void Update()
    {

    }

    public void End()
    {
        // The ratio is read again from Parameters, so a ratio of 15 added in Begin is removed here
        // as -15.
        int ratio = Parameters[1];
		AddAtkRatio(-ratio);
    }

    public void Reset()
    {
    }
}
