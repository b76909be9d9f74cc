/*
 * Wraps one row of a PvP ranking and exposes its fields to UI through a lazily built binder.
 * ColosseumData builds one per row, both for the live ranking list and for the last-season list.
 */
using SharedEngine.UI;
using Shared.Data;
using MR;

public class ColosseumRanking
{
    public ColosseumRanking(PVPEventRankingInfo data)
    {
        m_ranking.Data = data.ranking;
        m_nickname.Data = data.nickName;
        // The unchecked casts make a count above int.MaxValue wrap to a negative number instead of
        // throwing, even in a checked build.
        m_winCount.Data = unchecked((int)data.winCount);
        m_loseCount.Data = unchecked((int)(data.loseCount));
        m_battleCount.Data = unchecked((int)(data.battleCount));
        m_score.Data = data.score;
    }

    /// <summary>
    /// Private, so a row can only be made from a PVPEventRankingInfo.
    /// </summary>
    private ColosseumRanking() { }

    /// <summary>
    /// The binder is built on first access and cached. The same DataSource fields stay bound, so
    /// any later write to them reaches the UI.
    /// </summary>
    public Shared.Data.DataBinder DataBinder
    {
        get
        {
            if(null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator("NicknameString", m_nickname.Delegator);
                m_dataBinder.SetDelegator("PVPPointNumber", m_score.Delegator);
                m_dataBinder.SetDelegator("RankingNumber", m_ranking.Delegator);
                m_dataBinder.SetDelegator("WinCountNumber", m_winCount.Delegator);
                m_dataBinder.SetDelegator("LoseCountNumber", m_loseCount.Delegator);
                m_dataBinder.SetDelegator("BattleCountNumber", m_battleCount.Delegator);
            }

            return m_dataBinder;
        }
    }

    private DataBinder m_dataBinder;
    private DataSource<int> m_ranking = new DataSource<int>(0);
    private DataSource<string> m_nickname = new DataSource<string>(string.Empty);
    private DataSource<int> m_winCount = new DataSource<int>(0);
    private DataSource<int> m_loseCount = new DataSource<int>(0);
    private DataSource<int> m_battleCount = new DataSource<int>(0);
    private DataSource<int> m_score = new DataSource<int>(0);
}
