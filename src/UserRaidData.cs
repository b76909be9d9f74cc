using System;
using System.Collections.Generic;
using Shared.Data;
using MR;
using Shared;


/// <summary>
/// One row of the live raid ranking; the rank is assigned from outside after sorting, so it only
/// means something right after UserRaidInfoDatas.Sort.
/// </summary>
internal class UserRaidData
{
    public UserRaidData(WorldRaidBattleRecord userRaidInfo)
    {
        m_nickName.Data = userRaidInfo.nickName;
        m_totalDamage.Data = userRaidInfo.score;
        m_self.Data = this;
    }

    public string Nickname
    {
        get { return m_nickName.Data; }
    }

    public int Rank
    {
        set { m_rank.Data = value; }
    }

    public int TotalDamage
    {
        get { return m_totalDamage.Data; }
        set { m_totalDamage.Data = value; }
    }

    /// <summary>
    /// Orders by total damage descending, so the highest damage comes first. Equal damage returns
    /// 0, and List.Sort is not stable, so tied players may swap order between sorts.
    /// </summary>
    internal static int Compare(UserRaidData lhs, UserRaidData rhs)
    {
        if (lhs.m_totalDamage.Data == rhs.m_totalDamage.Data)
            return 0;

        if (lhs.m_totalDamage.Data >= rhs.m_totalDamage.Data)
            return -1;

        return 1;
    }

    public DataBinder DataBinder
    {
        get
        {
            // The binder is built once and then shared. Because it points at this object's data
            // sources, later changes to damage or rank show up in whatever UI is bound to it.
            if (null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator("NicknameString", m_nickName.Delegator);
                m_dataBinder.SetDelegator("ScoreNumber", m_totalDamage.Delegator);
                m_dataBinder.SetDelegator("RankNumber", m_rank.Delegator);
                m_dataBinder.SetDelegator("Self", m_self.Delegator);
            }

            return m_dataBinder;
        }
    }

    private DataBinder m_dataBinder;
    private DataSource<string> m_nickName = new DataSource<string>("");
    private CryptoInt m_totalDamage = new CryptoInt(0);
    private DataSource<int> m_rank = new DataSource<int>(0);
    private DataSource<UserRaidData> m_self = new DataSource<UserRaidData>(null);

    /// <summary>
    /// Same descending order as the other Compare, but it reads the rows back through the "Self"
    /// key. The "Self" source is set to the row itself when the row is constructed.
    /// </summary>
    internal static int Compare(DataBinder lhsData, DataBinder rhsData)
    {
        UserRaidData lhs = lhsData.Get<UserRaidData>("Self");
        UserRaidData rhs = rhsData.Get<UserRaidData>("Self");

        if (lhs.m_totalDamage.Data == rhs.m_totalDamage.Data)
            return 0;

        if (lhs.m_totalDamage.Data >= rhs.m_totalDamage.Data)
            return -1;

        return 1;
    }
}


internal class UserRaidInfoDatas
{
    public DataBinder DataBinder
    {
        get { return m_dataBinderList.SelfDataBinder; }
    }

    /// <summary>
    /// Replaces the whole ranking with the server's list each time; nothing from the earlier list
    /// is kept. An empty array leaves the ranking empty.
    /// </summary>
    public void AddUserRaidInfoData(WorldRaidBattleRecord[] raidInfoDatas)
    {
        m_raidInfoDatas.Clear();
        m_dataBinderList.Clear(false);

        foreach (WorldRaidBattleRecord userRaidInfo in raidInfoDatas)
        {
            UserRaidData addUserRaidInfoData = new UserRaidData(userRaidInfo);
            m_raidInfoDatas.Add(addUserRaidInfoData);
        }

        Sort();
    }

    public UserRaidData GetRaidInfo(string nickname)
    {
        // Matches by nickname, so if two records share a nickname only the first is found. Returns
        // null when there is no match.
        UserRaidData findData = m_raidInfoDatas.Find(((rhs) => { return rhs.Nickname == nickname; }));
        return findData;
    }

    /// <summary>
    /// Ranks are 1-based and follow list order after sorting; for example, damages 500, 300, 300
    /// give ranks 1, 2, 3. The binder list is rebuilt so the UI shows the new order.
    /// </summary>
    public void Sort()
    {
        m_raidInfoDatas.Sort(UserRaidData.Compare);

        m_dataBinderList.Clear(false);
        for (int i = 0; i < m_raidInfoDatas.Count; ++i)
        {
            m_raidInfoDatas[i].Rank = i + 1;
            m_dataBinderList.AddData(m_raidInfoDatas[i].DataBinder);
        }
    }

    private List<UserRaidData> m_raidInfoDatas = new List<UserRaidData>();
    private DataBinderList m_dataBinderList = new DataBinderList("Rankers");


}
