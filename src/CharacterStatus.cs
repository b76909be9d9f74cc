/*
 * Builds the combat Status of one character from its CharacterData. Battle stats are copied from
 * the data, while range, move speed, sight and element come from the character's property. Level
 * and name ID are held in data sources so that the lazily built DataBinder can expose them by key
 * to UI elements, together with HP and the portrait.
 */
using UnityEngine;
using Shared;
using Shared.Data;
using SharedEngine.UI;
using SharedEngine.Tables;
using MR;
using Data = Shared.Data;

class CharacterStatus : Status
{
    CharacterProperty m_property;
    CharacterData m_characterData;

    DataSource<int> m_level = new DataSource<int>(0);
    DataSource<int> m_nameID = new DataSource<int>(0);

    public CharacterStatus(CharacterData characterData)
    {
        m_characterData = characterData;

        m_level.Data = characterData.Level;
        m_nameID.Data = characterData.NameID;

        m_property = characterData.Property;
        MaxHP = characterData.MaxHP;
        Atk = characterData.Atk;
        Def = characterData.Def;

        Critical = characterData.Critical;
        CriticalDamage = characterData.CriticalDamage;

        AtkSpeed = characterData.AtkSpeed;
        AtkRange = m_property.atkRange;
        MoveSpeed = m_property.speed;
        Sight = m_property.sight;
        Element = m_property.element;

        AtkRatio = 100;
        DefRatio = 100;

        // MaxHP must already be set here, because the HP setter clamps to it. The character starts
        // at full health, which also sets the lost-HP ratio to 0.
        HP = MaxHP;
        Icon = characterData.Potrait.Data;
    }

    public override Data.DataBinder DataBinder
    {
        get 
        { 
            // Built on first access and reused afterwards, so every later read returns the same
            // binder.
            if (null == m_dataBinder)
            {
                m_dataBinder = new Data.DataBinder();
                m_dataBinder.SetDelegator("HPCurrent", m_hp.Delegator);
                m_dataBinder.SetDelegator("HPMax", m_maxHP.Delegator);
                // The "LeftCoolTime" key is bound to the fraction of HP lost, not to a timer
                // value.
                m_dataBinder.SetDelegator("LeftCoolTime", m_leftHPRatio.Delegator);

                m_dataBinder.SetDelegator("LevelNumber", m_level.Delegator);
                m_dataBinder.SetDelegator("NameID", m_nameID.Delegator);
                m_dataBinder.SetDelegator("Portrait", m_characterData.Potrait.Delegator);
            }

            return m_dataBinder; 
        }
    }

    public CharacterProperty Property { get { return m_property; } }
    public SkillData[] SkillDatas { get { return m_characterData.SkillDatas; } }
}
