/*
 * Applies buff effects to the actor's Status and reads the VIP set-deck buff rate. Most Add
 * methods add their argument to one Status field. The two HP methods derive their change from
 * MaxHP instead.
 */
using UnityEngine;

using SharedEngine.Game;

public class ActorBuffScript : ActorScript
{
    protected MRCharacter caster = null;
    /// <summary>
    /// A null character is ignored and any earlier caster is kept. A character that is not an
    /// MRCharacter sets caster to null through the `as` cast.
    /// </summary>
    protected void SetCaster(BaseCharacter character)
    {
        if (null == character)
            return;

        caster = character as MRCharacter;
    }

    public void AddDef(int value)
    {
        Actor.Status.AddDef += value;
    }

    public void AddDefRatio(int ratio)
    {
        Actor.Status.DefRatio += ratio;
    }

    public void AddAtkRatio(int ratio)
    {
        Actor.Status.AtkRatio += ratio;

    }

    public void AddSpeedRatio(int ratio)
    {
        Actor.Status.MoveSpeedRatio += ratio;
        // This is the only Add method that calls back into the actor after changing Status.
        Actor.ResetMoveSpeed();
    }

    public void AddCritical(int critical)
    {
        Actor.Status.Critical += critical;
    }

    public void AddCriticalDamage(int criticalDamage)
    {
        Actor.Status.CriticalDamage += criticalDamage;
    }

    public void AddAtkSpeedRatio(int ratio)
    {
        Actor.Status.AtkSpeedRatio += ratio;
    }

    public void AddHPRatio(int ratio)
    {
        // Example: MaxHP 1000 and ratio 10 give 100, so HP 500 becomes 600. The result is clamped
        // to 1..MaxHP, so a negative ratio never takes HP below 1.
        var hpFactor = Actor.Status.MaxHP * ratio / 100.0f;
        var hp = (int)Mathf.Clamp(Actor.Status.HP + hpFactor, 1.0f, (float)Actor.Status.MaxHP);
        Actor.Status.HP = hp;
    }

    public void AddMaxHPRatio(int ratio)
    {
        // Example: MaxHP 1000 and ratio 20 give a MaxHP of 1200, and HP refills to 1200. With a
        // negative ratio the Max keeps MaxHP unchanged, and HP is only capped at it.
        var hpFactor = Actor.Status.MaxHP * ratio / 100.0f;
        var maxHP = Actor.Status.MaxHP + (int)hpFactor;
        maxHP = (int)Mathf.Max(Actor.Status.MaxHP, maxHP);
        Actor.Status.MaxHP = maxHP;
        Actor.Status.HP = (0 < ratio) ? maxHP : Mathf.Min(Actor.Status.HP, maxHP);
    }

    protected int GetVIPSetBuffRate()
    {
        // VIP grade 0 skips the table lookup and gives no bonus.
        if (0 == UserData.Instance.VipGrade)
            return 0;

        var vipData = VIPDatas.Instance.GetData(UserData.Instance.VipGrade);
        return vipData.SetDeckBuffRate;
    }
}
