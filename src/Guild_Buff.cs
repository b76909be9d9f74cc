/*
 * Applies four guild stat bonuses taken from GuildBuffValues: attack, defense, max HP and attack
 * speed ratios. Begin saves each value in a field and End negates those saved fields, so removal
 * matches what was added even if the guild values change meanwhile.
 */
using UnityEngine;


/// <summary>
/// 길드 버프
/// </summary>
public class Guild_Buff : ActorBuffScript, SharedEngine.Game.IBuffScript
{
	public int atkRatio;
	public int defRatio;
	public int hpRatio;
	public int speedRatio;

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
        return 0f;
    }

    public float GetRepeatTime()
    {
        return 0f;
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
		// The array must hold at least four entries, read in the order attack, defense, HP, speed;
		// fewer throws IndexOutOfRangeException.
		int[] values = this.GuildBuffValues();
		atkRatio = values[0];
		defRatio = values[1];
		hpRatio = values[2];
		speedRatio = values[3];

        this.AddAtkRatio(atkRatio);
        this.AddDefRatio(defRatio);
        this.AddMaxHPRatio(hpRatio);
		this.AddAtkSpeedRatio(speedRatio);
		// ApplyAttackSpeed follows the speed ratio change both here and in End.
		this.ApplyAttackSpeed();
    }

    public void Repeat()
    {
    }

    public void Update()
    {
    }

    public void End()
    {
		this.AddAtkRatio(-atkRatio);
        this.AddDefRatio(-defRatio);
        this.AddMaxHPRatio(-hpRatio);
		this.AddAtkSpeedRatio(-speedRatio);
		this.ApplyAttackSpeed();
    }

    public void Reset()
    {
    }
}
