/*
 * Turns guild defense ranking arrays into bindable lists for the UI. Each Set method rebuilds one
 * of four lists, wrapping each record in a GuildDefenseRecordInfo with a 1-based rank taken from
 * its array position, then calls Notify once. The previous and current lists use the same binding
 * names and are told apart only by the property the UI reads.
 */
using UnityEngine;
using Shared.Data;
using Shared.Helper;

/// <summary>
/// One row exposing name, score and rank under NameTextString, DamageTextNumber and RankTextNumber.
/// The two constructors bind alike and differ only in taking the guild record's name or the member
/// record's nickName.
/// </summary>
public class GuildDefenseRecordInfo
{
	private DataBinder m_dataBinder = new DataBinder();
	private DataSource<int> m_ranking = new DataSource<int>(0);
	private DataSource<int> m_score = new DataSource<int>(0);
	private DataSource<string> m_nickname = new DataSource<string>(string.Empty);

	public GuildDefenseRecordInfo(int ranking, MR.GuildRecord data)
	{
		m_dataBinder.SetDelegator("NameTextString", m_nickname.Delegator);
		m_dataBinder.SetDelegator("DamageTextNumber", m_score.Delegator);
		m_dataBinder.SetDelegator("RankTextNumber", m_ranking.Delegator);

		m_nickname.Data = data.name;
		m_score.Data = data.score;
		m_ranking.Data = ranking;
	}
	public GuildDefenseRecordInfo(int ranking, MR.MemberRecord data)
	{
		m_dataBinder.SetDelegator("NameTextString", m_nickname.Delegator);
		m_dataBinder.SetDelegator("DamageTextNumber", m_score.Delegator);
		m_dataBinder.SetDelegator("RankTextNumber", m_ranking.Delegator);

		m_nickname.Data = data.nickName;
		m_score.Data = data.score;
		m_ranking.Data = ranking;
	}

	public DataBinder DataBinder { get { return m_dataBinder; } }
}
public class GuildDefenseRecord : SingleTon<GuildDefenseRecord>
{
	DataBinderList m_oldGuildRankingDatas = new DataBinderList("GuildRecordList");
	DataBinderList m_oldMemberRankingDatas = new DataBinderList("GuildMemberRecordList");

	DataBinderList m_guildRankingDatas = new DataBinderList("GuildRecordList");
	DataBinderList m_memberRankingDatas = new DataBinderList("GuildMemberRecordList");

	private GuildDefenseRecord()
	{
	}

	public DataBinder PrevGuildRankingDataBinder { get { return m_oldGuildRankingDatas.SelfDataBinder; } }
	public DataBinder PrevMemberRankingDataBinder { get { return m_oldMemberRankingDatas.SelfDataBinder; } }
	public DataBinder GuildRankingDataBinder { get { return m_guildRankingDatas.SelfDataBinder; } }
	public DataBinder MemberRankingDataBinder { get { return m_memberRankingDatas.SelfDataBinder; } }

	public void SetPrevGuildRankingDatas(MR.GuildRecord[] datas)
	{
		m_oldGuildRankingDatas.Clear(false);

		// The rank shown is the array's order: index 0 gets rank 1, index 4 gets rank 5. A null
		// array throws here; an empty one leaves the list empty but still notified.
		for(int i = 0; datas.Length > i; ++i)
		{
			GuildDefenseRecordInfo info = new GuildDefenseRecordInfo(i + 1, datas[i]);
			m_oldGuildRankingDatas.AddData(info.DataBinder, false);
		}

		m_oldGuildRankingDatas.Notify();
	}

	public void SetPrevMemberRankingDatas(MR.MemberRecord[] datas)
	{
		m_oldMemberRankingDatas.Clear(false);
		
		for(int i = 0; datas.Length > i; ++i)
		{
			GuildDefenseRecordInfo info = new GuildDefenseRecordInfo(i + 1, datas[i]);
			m_oldMemberRankingDatas.AddData(info.DataBinder, false);
		}

		m_oldMemberRankingDatas.Notify();
	}

	public void SetGuildRankingDatas(MR.GuildRecord[] datas)
	{
		m_guildRankingDatas.Clear(false);
		
		for(int i = 0; datas.Length > i; ++i)
		{
			GuildDefenseRecordInfo info = new GuildDefenseRecordInfo(i + 1, datas[i]);
			m_guildRankingDatas.AddData(info.DataBinder, false);
		}

		m_guildRankingDatas.Notify();
	}

	public void SetMemberRankingDatas(MR.MemberRecord[] datas)
	{
		m_memberRankingDatas.Clear(false);
		
		for(int i = 0; datas.Length > i; ++i)
		{
			GuildDefenseRecordInfo info = new GuildDefenseRecordInfo(i + 1, datas[i]);
			m_memberRankingDatas.AddData(info.DataBinder, false);
		}

		m_memberRankingDatas.Notify();
	}

}
