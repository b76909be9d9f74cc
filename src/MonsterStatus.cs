/*
 * Builds a monster's combat status from its table row looked up by ID. It copies HP, speed, attack
 * and sight, and fixes the attack ratio and critical damage at 100. Its DataBinder is created on
 * first access and exposes current HP, max HP and the HP ratio source to the UI.
 */
using Shared.Data;

public class MonsterStatus : Status
{
    MonsterProperty m_property;

    public MonsterStatus(int monsterID)
    {
        m_property = MonsterTable.GetProperty(monsterID);

        MaxHP = m_property.hp;
        // HP starts equal to MaxHP, so a new monster begins at full health.
        HP = m_property.hp;
        MoveSpeed = m_property.speed;
        Atk = m_property.atk;
        AtkRange = m_property.atkRange;
        AtkSpeed = m_property.atkSpeed;
        Sight = m_property.sight;

        AtkRatio = 100;
        CriticalDamage = 100;
    }

    public MonsterProperty Property
    {
        get { return m_property; }
    }

    public override DataBinder DataBinder
    {
        get
        {
            if ( null == m_dataBinder )
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator<int>("HPCurrent", m_hp.Delegator);
                m_dataBinder.SetDelegator<int>("HPMax", m_maxHP.Delegator);
                // The HP ratio source is registered under the key LeftCoolTime, and UI elements
                // must bind that key to read it.
                m_dataBinder.SetDelegator<float>("LeftCoolTime", m_leftHPRatio.Delegator);
            }

            return m_dataBinder;
        }
    }
}
