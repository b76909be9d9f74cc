/*
 * Holds the combat stats shared by fighters, each stored in a CryptoInt or CryptoFloat wrapper and
 * read through its Data value. Ratio fields use 100 as the neutral value. Setting HP keeps it
 * within 0..MaxHP and refreshes the lost-HP fraction, and changing Def, AddDef or DefRatio
 * recomputes the damage ratio. GetHitInfo and GetHealInfo turn the current stats into outgoing
 * damage or healing amounts, and subclasses supply the DataBinder.
 */
using UnityEngine;
using Shared;
using Shared.Data;
using SharedEngine.UI;
using MR;
using Data = Shared.Data;

public abstract class Status
{
    protected Data.DataBinder m_dataBinder;
    public abstract Data.DataBinder DataBinder{ get; }
    /// <summary>
    /// CharacterStatus binds the Delegator of these HP fields to UI keys.
    /// </summary>
    internal CryptoInt m_hp = new CryptoInt(0);
    public int HP
    {
        get { return m_hp.Data; }
        set 
        {
            m_hp.Data = Mathf.Clamp(value, 0, m_maxHP.Data);
            // Stores the fraction of HP lost, e.g. 30 of 120 HP gives 1 - 0.25 = 0.75.
            m_leftHPRatio.Data = 1 - 1f * m_hp.Data / m_maxHP.Data;
        }
    }
    internal CryptoInt m_maxHP = new CryptoInt(0);
    public int MaxHP { get { return m_maxHP.Data; } set { m_maxHP.Data = value; } }
    public float CurrentHPRatio { get { return (float)m_hp.Data / m_maxHP.Data; } }
    internal CryptoFloat m_leftHPRatio = new CryptoFloat(0);
    private CryptoInt m_atk = new CryptoInt(0);
    public int Atk { get { return m_atk.Data; } set { m_atk.Data = value; } }
    private CryptoInt m_atkRatio = new CryptoInt(0); /// 100이 기본 배율. 200이면 2배 데미지
    public int AtkRatio { get { return m_atkRatio.Data; } set { m_atkRatio.Data = value; } }
    private CryptoFloat m_atkRange = new CryptoFloat(0f);
    public float AtkRange { get { return m_atkRange.Data; } set { m_atkRange.Data = value; } }
    private CryptoFloat m_atkSpeed = new CryptoFloat(0);
    public float AtkSpeed
    {
        get { return m_atkSpeed.Data; }
        set 
        {
            m_atkSpeed.Data = value;
        }
    }
    private CryptoInt m_atkSpeedRatio = new CryptoInt(100); /// 100이 기본 배율. 200이면 공격속도 감소
    public int AtkSpeedRatio { get { return m_atkSpeedRatio.Data; } set { m_atkSpeedRatio.Data = value; } }

    private CryptoInt m_def = new CryptoInt(0);
    public int Def { get { return m_def.Data; } set { m_def.Data = value; UpdateDamageRatio(); } }
    private CryptoInt m_addDef = new CryptoInt(0);
    public int AddDef { get { return m_addDef.Data; } set { m_addDef.Data = value; UpdateDamageRatio(); } }
    private CryptoInt m_defRatio = new CryptoInt(100); /// 100이 기본 배율. 200이면 방어력 2배
    public int DefRatio { get { return m_defRatio.Data; } set { m_defRatio.Data = value; UpdateDamageRatio(); } }
    private CryptoFloat m_damageRatio = new CryptoFloat(1); // 방어력에 의해 데미지가 몇 퍼센트로 들어올 것인가
    private CryptoFloat m_moveSpeed = new CryptoFloat(0);
    public float MoveSpeed { get { return m_moveSpeed.Data; } set { m_moveSpeed.Data = value; } }
    private CryptoInt m_moveSpeedRatio = new CryptoInt(100); /// 100이 기본 배율. 200이면 속도 2배
    public int MoveSpeedRatio { get { return m_moveSpeedRatio.Data; } set { m_moveSpeedRatio.Data = value; } }
    /// <summary>
    /// E.g. MoveSpeed 4 with MoveSpeedRatio 150 gives 6, while CurrentAtkSpeed divides by its ratio
    /// instead, so AtkSpeed 1.5 with AtkSpeedRatio 200 gives 0.75.
    /// </summary>
    public float CurrentMoveSpeed { get { return MoveSpeed * MoveSpeedRatio / 100f; } }
    public float CurrentAtkSpeed { get { return AtkSpeed * 100f / AtkSpeedRatio; } }
    public float DamageRatio { get { return m_damageRatio.Data; } }
    private CryptoFloat m_sight = new CryptoFloat(0);
    public float Sight { get { return m_sight.Data; } set { m_sight.Data = value; } }
    private CryptoInt m_critical = new CryptoInt(0);
    public int Critical { get { return m_critical.Data; } set { m_critical.Data = value; } }
    private CryptoInt m_criticalDamage = new CryptoInt(100);
    public int CriticalDamage { get { return m_criticalDamage.Data; } set { m_criticalDamage.Data = value; } }
    public Element Element { get; set; }
    public ImageCompositor Icon { get; set; }

    public HitInfo GetHitInfo(BattleType battleType)
    {
        // Uses the same base damage as GetHitInfoNoCritical, then runs HitInfo.CalcCritical on it
        // before returning.
        HitInfo hi = GetHitInfoNoCritical(battleType);
		hi.CalcCritical();
        return hi;
    }

    public HitInfo GetHitInfoNoCritical(BattleType battleType)
    {
        int atkRatio = AtkRatio;
        // Atk is scaled by the percentage ratio and floored, e.g. Atk 250 with AtkRatio 120 gives
        // 300.
        int normalDamage = Mathf.FloorToInt(Atk * atkRatio / 100f);
        HitInfo hi = new HitInfo(normalDamage, false, Critical, CriticalDamage, battleType);
        hi.normalDamage = normalDamage;
        hi.critical = Critical;
        return hi;
    }

    public HealInfo GetHealInfo(HealType healType, int ratio)
    {
        HealInfo hi = new HealInfo();
        hi.type = healType;
        hi.isCritical = false;
        // ratio is a percentage of the chosen stat. A HealType not listed leaves value at its
        // default, and only the Atk case copies critical chance and critical damage.
        switch (healType)
        {
            case HealType.Atk:
                // E.g. Atk 200, AtkRatio 100 and ratio 50 give 200*100*50/100/100 = 100.
                hi.value = Mathf.FloorToInt(Atk * AtkRatio * ratio / 100f / 100f);
                hi.criticalDamageRatio = CriticalDamage;
                hi.critical = Critical;
                break;
            case HealType.Def:
                hi.value = Mathf.FloorToInt((Def + AddDef) * DefRatio * ratio / 100f / 100f);
                break;
            case HealType.MaxHP:
                hi.value = Mathf.FloorToInt(MaxHP * ratio / 100f);
                break;
        }

        return hi;
    }

    protected Status() { }
    
    private void UpdateDamageRatio()
    {
        // The result works out to B/A. For example, Def 100, AddDef 0 and DefRatio 100 give A =
        // 200, B = 102 and a damage ratio of 0.51.
        int defReduceAmount = (int)((Def + AddDef) * DefRatio / 100f);
        float A = 100f + defReduceAmount;
        float B = 100f + A / 100f;
        float origin = 1f - B / A;
        m_damageRatio.Data = 1f - origin;
    }
}
