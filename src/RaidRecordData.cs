/*
 * Adapts one WorldRaidBattleRecord for a UI row. The constructor registers five data sources under
 * binder keys, then fills them from the record and from the character table entry for the record's
 * character ID. Setting Damage or calling SetBattleCount later updates the bound values.
 */
using UnityEngine;
using Shared;
using Shared.Helper;
using SharedEngine.UI;
using SharedEngine.States;
using SharedEngine.Game;
using SharedEngine.Tables;
using MR;
using Data = Shared.Data;
using UI = SharedEngine.UI;

class RaidRecordData
{
	Data.DataBinder m_dataBinder;
    public Data.DataBinder DataBinder{ get { return m_dataBinder; } }
	Data.DataSource<SharedEngine.UI.ImageCompositor> m_portrait = new Data.DataSource<UI.ImageCompositor>(null);
	Data.DataSource<SharedEngine.UI.ImageCompositor> m_elementBG = new Data.DataSource<UI.ImageCompositor>(null);
	Data.DataSource<string> m_nickname = new Data.DataSource<string>("");
	public string Nickname{ get { return m_nickname.Data; } }
	Data.DataSource<int> m_damage = new Data.DataSource<int>(0);
	public int Damage{ get { return m_damage.Data; } set { m_damage.Data = value; } }
	Data.DataSource<string> m_battleCount = new Data.DataSource<string>("");

	public void SetBattleCount(int value)
	{
		string battleCountFormat = "";
		// The count text comes from a format string in the string table, with value substituted
		// into its placeholder.
		Shared.Data.StringTable.GetProperty(StringKey.RaidBattleCountFormat, ref battleCountFormat);
		m_battleCount.Data = string.Format(battleCountFormat, value);
	}

	public RaidRecordData(WorldRaidBattleRecord data)
    {
        // The binder keys are the names UI elements look up; the data sources behind them are
        // filled below.
        m_dataBinder = new Data.DataBinder();
        m_dataBinder.SetDelegator("Portrait", m_portrait.Delegator);
        m_dataBinder.SetDelegator("ElementBG", m_elementBG.Delegator);
        m_dataBinder.SetDelegator("NicknameString", m_nickname.Delegator);
        m_dataBinder.SetDelegator("DamageNumber", m_damage.Delegator);
        m_dataBinder.SetDelegator("BattleCountString", m_battleCount.Delegator);

		// Portrait and element background come from the character table, not from the record
		// itself.
		CharacterProperty charaProperty = CharacterTable.GetProperty(data.characterID);
		m_portrait.Data = AssetManager.ImageCompositor.Retrieve(charaProperty.icon);
		m_elementBG.Data = MRUtil.GetElementBGIcon(charaProperty.element);
		m_nickname.Data = data.nickName;
		m_damage.Data = data.score;
		SetBattleCount(data.battleCount);
    }
}
