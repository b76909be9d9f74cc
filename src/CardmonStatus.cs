/*
 * Copies a cardmon's stats from its CardmonData into the inherited Status fields, taking range,
 * speed, sight and element from its property. It also exposes HP, level, name and icon to the UI
 * through a binder built on first read.
 */
using UnityEngine;
using Shared.Data;
using SharedEngine.UI;

/// <summary>
/// Battle status of a cardmon, copied from its CardmonData at construction.
/// </summary>
class CardmonStatus : Status
{
	#region Private Members
	CardmonData m_cardmonData;
	#endregion


	#region Private Members
	CardmonProperty m_property;
	CardmonProperty m_originProperty;
	#endregion


	#region DataSources
	DataSource<int> m_level = new DataSource<int>(0);
	DataSource<int> m_nameID = new DataSource<int>(0);
	#endregion


    #region Public Properties
    public override DataBinder DataBinder
	{
		get
		{
			// The binder is built once, on first read, and every later read returns the same
			// instance.
			if (m_dataBinder == null)
			{
				m_dataBinder = new DataBinder();
				m_dataBinder.SetDelegator("HPCurrent", m_hp.Delegator);
				m_dataBinder.SetDelegator("HPMax", m_maxHP.Delegator);
				// The LeftCoolTime key is bound to the remaining HP ratio source.
				m_dataBinder.SetDelegator("LeftCoolTime", m_leftHPRatio.Delegator);
				m_dataBinder.SetDelegator("LevelNumber", m_level.Delegator);
				m_dataBinder.SetDelegator("NameID", m_nameID.Delegator);
                // The icon delegator belongs to the CardmonData, so changes there show through
                // this binder.
                m_dataBinder.SetDelegator("Icon", m_cardmonData.Potrait.Delegator);
            }
			return m_dataBinder;
		}
	}

	public CardmonProperty Property { get { return m_property; } }
	public CardmonProperty OriginProperty { get { return m_originProperty; } }
	/// <summary>
	/// Read through the stored CardmonData on each access rather than copied.
	/// </summary>
	public SkillData[] SkillDatas { get { return m_cardmonData.SkillDatas; } }

    #endregion


    #region Constructor
    public CardmonStatus(CardmonData cardmonData)
	{
		m_cardmonData = cardmonData;
		// The stats below that come from the property read this stored reference.
		m_property = cardmonData.Property;
		m_originProperty = cardmonData.OriginProperty;

        m_level.Data = cardmonData.Level;
        m_nameID.Data = cardmonData.NameID;

        // MaxHP must be set before the HP assignment below, which copies it.
        MaxHP = cardmonData.MaxHP;
        Atk = cardmonData.Atk;
        Def = cardmonData.Def;
        Critical = cardmonData.Critical;
		CriticalDamage = cardmonData.CriticalDamage;
        AtkSpeed = cardmonData.AtkSpeed;
        AtkRange = m_property.atkRange;
        MoveSpeed = m_property.speed;
        Sight = m_property.sight;

        // Attack and defense ratios start at 100, the neutral percent.
        AtkRatio = 100;
        DefRatio = 100;

        Element = m_property.element;
        // Starts at full health.
        HP = MaxHP;
        Icon = cardmonData.Potrait.Data;
	}
	#endregion
}
