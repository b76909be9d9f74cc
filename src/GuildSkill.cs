/*
 * Builds one guild skill's display state from the skill table, the level table and the string
 * table. It exposes that state both as plain properties and through a lazily built DataBinder for
 * UI. The constructor and UpdateSkillInfo do the same lookups. The current level row supplies the
 * buff value and level image, and the next level row supplies the required guild level and gold
 * cost. The skill row supplies the icon, the name image and the description format.
 */
using Shared;
using Shared.Data;
using SharedEngine.UI;
using UnityEngine;

/// <summary>
/// The next-level row is null at MR.Variable.GuildSkillMaxLevel, and then the required level and
/// upgrade cost both read 0.
/// </summary>
public class GuildSkill
{
	/// <summary>
	/// For a level-3 skill below the cap, the buff value and level image come from row 3, while the
	/// required level and cost come from row 4.
	/// </summary>
	public GuildSkill(MR.GuildSkill skillInfo)
	{
		var skillProperty = GuildSkillTable.GetProperty(skillInfo.id);
		var curLevelProperty = GuildSkillLevelTable.GetProperty(skillInfo.level);
		var nextLevelProperty = MR.Variable.GuildSkillMaxLevel == skillInfo.level ? null : GuildSkillLevelTable.GetProperty(skillInfo.level + 1);

		m_skillID = skillInfo.id;
		m_skillLevel = skillInfo.level;
		m_requiredLevel = nextLevelProperty == null ? 0 : nextLevelProperty.requiredLevel;
		m_buffValue = curLevelProperty.addStatus;

		m_levelImage.Data = MRUtil.GetGuildRelationIcon(curLevelProperty.image);
		m_icon.Data = MRUtil.GetGuildRelationIcon(skillProperty.image);
		m_name.Data = MRUtil.GetGuildRelationIcon(skillProperty.nameImage);

		string descriptionFormat = string.Empty;
		Shared.Data.StringTable.GetProperty(skillProperty.descID, ref descriptionFormat);
		// The description format receives the current level's addStatus as argument {0}.
		m_description.Data = string.Format(descriptionFormat, curLevelProperty.addStatus.ToString());

		string requiredGuildLevelFormat = string.Empty;
		Shared.Data.StringTable.GetProperty(StringKey.GuildSkillUpgradeConditionLevel, ref requiredGuildLevelFormat);
		// At max level m_requiredLevel is 0, so the condition text is formatted with 0.
		m_guildLevelCondition.Data = string.Format(requiredGuildLevelFormat, m_requiredLevel.ToString());

		m_upgradeCost.Data = nextLevelProperty == null ? 0 : nextLevelProperty.cost;
	}

	private int m_skillID;
	private int m_requiredLevel;
	private int m_buffValue;
	/// <summary>
	/// Null until DataBinder is first read.
	/// </summary>
	private Shared.Data.DataBinder m_dataBinder;

	#region Data
	DataSource<ImageCompositor> m_levelImage = new DataSource<ImageCompositor>(null);
	DataSource<ImageCompositor> m_icon = new DataSource<ImageCompositor>(null);
	DataSource<ImageCompositor> m_name = new DataSource<ImageCompositor>(null);
	DataSource<string> m_description = new DataSource<string>(string.Empty);
	DataSource<string> m_guildLevelCondition = new DataSource<string>(string.Empty);
	DataSource<int> m_upgradeCost = new DataSource<int>(0);
	DataSource<GuildSkill> m_self = new DataSource<GuildSkill>(null);

	/// <summary>
	/// Built on first access and then cached; the keys are the element names the UI binds to. Self
	/// carries this object so a bound element can reach the skill it shows.
	/// </summary>
	public Shared.Data.DataBinder DataBinder
	{
		get
		{
			if (null == m_dataBinder)
			{
				m_self.Data = this;
				m_dataBinder = new Shared.Data.DataBinder();
				m_dataBinder.SetDelegator("LevelTextImage", m_levelImage.Delegator);
				m_dataBinder.SetDelegator("Portrait", m_icon.Delegator);
				m_dataBinder.SetDelegator("BuffNameText", m_name.Delegator);
				m_dataBinder.SetDelegator("BuffDescTextString", m_description.Delegator);
				m_dataBinder.SetDelegator("ConditionLevelTextString", m_guildLevelCondition.Delegator);
				m_dataBinder.SetDelegator("GoldCostTextNumber", m_upgradeCost.Delegator);
				m_dataBinder.SetDelegator("Self", m_self.Delegator);
			}
			return m_dataBinder;
		}
	}
	#endregion Data

	#region
	public int SkillLevel { get { return m_skillLevel; } }
	public int SkillID { get { return m_skillID; } }
	public int RequiredLevel { get { return m_requiredLevel; } }		// 길드 레벨
	/// <summary>
	/// Read from the DataSource, so it matches the cost shown in GoldCostTextNumber.
	/// </summary>
	public int RequiredGold { get { return m_upgradeCost.Data; } }
	public int BuffValue { get { return m_buffValue; } }
	#endregion

	int m_skillLevel;

	/// <summary>
	/// Repeats the constructor's lookups for a new level, BuffValue included.
	/// </summary>
	public void UpdateSkillInfo(int level)
	{
		var skillProperty = GuildSkillTable.GetProperty(m_skillID);
		var curLevelProperty = GuildSkillLevelTable.GetProperty(level);
		var nextLevelProperty = MR.Variable.GuildSkillMaxLevel == level ? null : GuildSkillLevelTable.GetProperty(level + 1);

		m_skillLevel = level;
		m_requiredLevel = nextLevelProperty == null ? 0 : nextLevelProperty.requiredLevel;
		m_buffValue = curLevelProperty.addStatus;

		m_levelImage.Data = MRUtil.GetGuildRelationIcon(curLevelProperty.image);
		m_icon.Data = MRUtil.GetGuildRelationIcon(skillProperty.image);
		m_name.Data = MRUtil.GetGuildRelationIcon(skillProperty.nameImage);

		string descriptionFormat = string.Empty;
		Shared.Data.StringTable.GetProperty(skillProperty.descID, ref descriptionFormat);
		m_description.Data = string.Format(descriptionFormat, curLevelProperty.addStatus.ToString());

		string requiredGuildLevelFormat = string.Empty;
		Shared.Data.StringTable.GetProperty(StringKey.GuildSkillUpgradeConditionLevel, ref requiredGuildLevelFormat);
		m_guildLevelCondition.Data = string.Format(requiredGuildLevelFormat, m_requiredLevel.ToString());

		// New values go into the same DataSource objects the binder was built from, so an existing
		// DataBinder needs no rebuilding after a level change.
		m_upgradeCost.Data = nextLevelProperty == null ? 0 : nextLevelProperty.cost;
	}
}
