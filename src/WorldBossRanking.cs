using MR;
using Shared;
using Shared.Data;
using Shared.Helper;
using SharedEngine.Input;
using SharedEngine.UI;
using System.Collections.Generic;
using UnityEngine;

// 보스
public class WorldBossRankingInfo
{
    private DataBinder m_dataBinder = new DataBinder();

    private DataSource<string> m_nickname = new DataSource<string>("");
    private DataSource<int> m_score = new DataSource<int>(0);
    private DataSource<int> m_ranking = new DataSource<int>(0);

    /// <summary>
    /// The rank comes from the caller, not from the server record; only the nickname and total
    /// score are read from the record.
    /// </summary>
    public WorldBossRankingInfo(int ranking, MR.WorldBossRankingInfo data)
    {
        m_dataBinder.SetDelegator("NameTextString", m_nickname.Delegator);
        m_dataBinder.SetDelegator("DamageTextNumber", m_score.Delegator);
        m_dataBinder.SetDelegator("RankTextNumber", m_ranking.Delegator);
        
        m_nickname.Data = data.nickName;
        m_score.Data = data.totalScore;
        m_ranking.Data = ranking;
    }

    public DataBinder DataBinder
    {
        get
        {
            return m_dataBinder;
        }
    }
}


public class WorldBossRanking : SingleTon<WorldBossRanking>
{
    DataBinderList m_rankingDatas = new DataBinderList("List");
    
    

    public DataBinder DataBinder
    {
        get
        {
            return m_rankingDatas.SelfDataBinder;
        }
    }

    /// <summary>
    /// Ranks follow the order of the array, starting at 1. Notify is called once after all rows are
    /// added, not once per row.
    /// </summary>
    public void SetDatas(MR.WorldBossRankingInfo[] datas)
    {
        // Old rows are dropped first, so each call replaces the whole list, and an empty array
        // leaves it empty.
        m_rankingDatas.Clear( false );
        for (int i = 0; i < datas.Length; ++i)
        {
            WorldBossRankingInfo info = new WorldBossRankingInfo(i + 1, datas[i]);
            m_rankingDatas.AddData(info.DataBinder, false);
        }

        m_rankingDatas.Notify();
    }

    private WorldBossRanking() { }
}
