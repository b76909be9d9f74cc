/*
 * Keeps one shared list of guild summaries alongside a "GuildList" DataBinderList that holds each
 * summary's DataBinder, so UI bound to GuildListDataBinder mirrors the list. Every mutator edits
 * both collections together, which keeps their positions aligned. Bulk rebuilds suppress per-item
 * notification and notify once at the end, while single edits leave notifying to the caller's
 * isNotify flag or to Notify. The last searched guild and the search results are also stored here
 * for other code to read.
 */
using System.Collections.Generic;
using Shared.Helper;
using Shared.Data;

internal class Guild : SingleTon<Guild>
{
	private Guild() { }

	private List<GuildBaseInfo> m_guilds = new List<GuildBaseInfo>();
	private Shared.Data.DataBinderList m_guildDataBinders = new Shared.Data.DataBinderList("GuildList");
	private GuildInfo m_searchGuild;

	#region
	public GuildInfo SearchGuild
	{
		get { return m_searchGuild; }
		set { m_searchGuild = value; }
	}
	public List<MR.GuildBaseInfo> SearchGuildList { get; set; }
	#endregion

	public Shared.Data.DataBinder GuildListDataBinder { get { return m_guildDataBinders.SelfDataBinder; } }

	/// <summary>
	/// Rebuilds the list from scratch in input order. When a name repeats (exact, case-sensitive
	/// match), only its first entry is kept.
	/// </summary>
	public void SetGuildList(MR.GuildBaseInfo[] guildList)
	{
		m_guilds.Clear();
		m_guildDataBinders.Clear(false);

		foreach (var info in guildList)
		{
			var guildInfo = m_guilds.Find(rhs=> rhs.Name == info.name);
			if (null == guildInfo)
			{
				guildInfo = new GuildBaseInfo(info);
				m_guilds.Add(guildInfo);
				m_guildDataBinders.AddData(guildInfo.DataBinder, false);
			}
		}

		m_guildDataBinders.Notify();
	}

	public void InsertGuild(int index, GuildBaseInfo data, bool isNotify = false)
	{
		m_guilds.Insert(index, data);
		m_guildDataBinders.InsertData(index, data.DataBinder, isNotify);
	}
	public void RemoveGuild(string name, bool isNotify = false)
	{
		// Name matching here and in Find ignores case.
		var data = m_guilds.Find(rhs => 0 == string.Compare(rhs.Name, name, true));
		if (null != data)
		{
			m_guilds.Remove(data);
			m_guildDataBinders.RemoveData(data.DataBinder, isNotify);
		}
	}
	public void RemoveGuild(GuildBaseInfo guildBaseInfo, bool isNotify = false)
	{
		m_guilds.Remove(guildBaseInfo);
		m_guildDataBinders.RemoveData(guildBaseInfo.DataBinder, isNotify);
	}
	public GuildBaseInfo Find(string name)
	{
		return m_guilds.Find(rhs => 0 == string.Compare(rhs.Name, name, true));
	}

	public void ClearGulldList(bool isNotify = false)
	{
		m_guilds.Clear();
		m_guildDataBinders.Clear(isNotify);
	}

	public void Notify()
	{
		m_guildDataBinders.Notify();
	}
}
