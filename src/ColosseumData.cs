/*
 * Holds the player's colosseum season state in one shared instance and exposes it to UI through
 * data binders. Server packets feed it in separate steps. SetData loads the current season.
 * SetNextSeasonData loads the following season's start and element. SetLastSeasonInfo loads the
 * previous season's results. SetRankingDatas and SetRewardDatas rebuild the bound lists. Most
 * values live in DataSource fields, so writing their Data reaches any view bound through the
 * delegators. UpdateLeftTime builds one countdown string, counting to the current season's end
 * while open and to the next season's start while closed, and a shared update timer throttles it.
 */
using System;
using System.Collections.Generic;
using Shared.Data;
using Shared.Helper;
using SharedEngine.UI;
using SharedEngine.Game;
using MR;

public class ColosseumData : SingleTon<ColosseumData>
{
    /// <summary>
    /// The constructor is private, so the only instance is the one reached through the SingleTon
    /// base.
    /// </summary>
    private ColosseumData() { }

    /// <summary>
    /// The binder is built on first access and then cached. Each key maps to one DataSource
    /// delegator, so UI bound under these names follows later writes to those fields. Keys for the
    /// previous season carry a "Last" prefix. Rank UID, rank percentage, the previously acquired
    /// score, enemy fields and start times are not bound here.
    /// </summary>
    public DataBinder DataBinder
    {
        get
        {
            if(null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator("ColosseumLeftTimeString", m_leftTimeString.Delegator);
                m_dataBinder.SetDelegator("Element", m_elementIcon.Delegator);
                m_dataBinder.SetDelegator("BattleCountNumber", m_battleCount.Delegator);
                m_dataBinder.SetDelegator("LoseCountNumber", m_loseCount.Delegator);
                m_dataBinder.SetDelegator("WinCountNumber", m_winCount.Delegator);
                m_dataBinder.SetDelegator("RankingNumber", m_ranking.Delegator);
                m_dataBinder.SetDelegator("ScoreNumber", m_score.Delegator);

                m_dataBinder.SetDelegator("LastElement", m_lastElementIcon.Delegator);
                m_dataBinder.SetDelegator("LastBattleCountNumber", m_lastBattleCount.Delegator);
                m_dataBinder.SetDelegator("LastLoseCountNumber", m_lastLoseCount.Delegator);
                m_dataBinder.SetDelegator("LastWinCountNumber", m_lastWinCount.Delegator);
                m_dataBinder.SetDelegator("LastRankingNumber", m_lastRanking.Delegator);
                m_dataBinder.SetDelegator("LastScoreNumber", m_lastScore.Delegator);

                m_dataBinder.SetDelegator("NextElement", m_nextElementIcon.Delegator);
            }

            return m_dataBinder;
        }
    }

    /// <summary>
    /// These return each list's own binder, and its contents are replaced by SetRankingDatas and
    /// SetRewardDatas.
    /// </summary>
    public DataBinder RankingDataBinder { get { return m_rankingDataBinders.SelfDataBinder; } }
    public DataBinder BattleCntRewardDataBinder { get { return m_battleCntRewardDataBinders.SelfDataBinder; } }
    public DataBinder RankingRewardDataBinder { get { return m_rankingRewardDataBinders.SelfDataBinder; } }
    /// <summary>
    /// ToArray returns a new array on every call, so callers cannot add to or remove from the
    /// stored list through it, though the ColosseumRanking objects are shared.
    /// </summary>
    public ColosseumRanking[] LastSeasonRankingInfo { get { return m_lastSeasonInfos.ToArray(); } }
    public Element Element { get { return m_element; } }
    public bool IsOpen { get { return m_isOpen; } }
    /// <summary>
    /// The setters write through DataSource.Data, so bound views see the new value just as they do
    /// for packet updates.
    /// </summary>
    public int Score { get { return m_score.Data; } set { m_score.Data = value; } }
    public int LastAcquireScore { get { return m_prevAcquireScore.Data; } set { m_prevAcquireScore.Data = value; } }
    public int BattleCount { get { return m_battleCount.Data; } set { m_battleCount.Data = value; } }
    public int WinCount { get { return m_winCount.Data; } set { m_winCount.Data = value; } }
    public int LoseCount { get { return m_loseCount.Data; } set { m_loseCount.Data = value; } }
    public int EnemyScore { get { return m_enemyScore.Data; } set { m_enemyScore.Data = value; } }
    public string EnemyNickname { get { return m_enemyNickname.Data; } set { m_enemyNickname.Data = value; } }
    /// <summary>
    /// Stays null until SetEnemyDeck has run, and is replaced as a whole by each later call.
    /// </summary>
    internal Deck EnemyDeck { get { return m_enemyDeck; } }

    public void SetOpenFlag(PKT_MR_SC_PVP_EVENT_BATTLE_END endInfo)
    {
        // Only the open flag changes. Score, times and counts keep whatever SetData last stored.
        m_isOpen = !endInfo.notOpened;
    }

    public void SetData(PKT_MR_SC_PVP_EVENT_INFO eventInfo)
    {
        // When closed, only the countdown is cleared, and the previous season fields stay in
        // place.
        m_isOpen = eventInfo.isOpen;

        if(m_isOpen == true)
        {
            m_element = eventInfo.element;
            m_score.Data = eventInfo.score;
            m_rankUID.Data = eventInfo.rankUID;
            m_ranking.Data = eventInfo.ranking;
            m_rankingPercentage.Data = (int)eventInfo.rankingPercentage;
            m_winCount.Data = (int)eventInfo.winCount;
            m_loseCount.Data = (int)eventInfo.loseCount;
            // Both time arrays are read as year, month, day, hour, minute and second from indexes
            // 0 to 5. They need at least six entries holding a valid date, or the DateTime
            // constructor throws.
            m_startTime = new DateTime((int)eventInfo.startTime[0], (int)eventInfo.startTime[1], (int)eventInfo.startTime[2],
                (int)eventInfo.startTime[3], (int)eventInfo.startTime[4], (int)eventInfo.startTime[5]);
            m_endTime = new DateTime((int)eventInfo.endTime[0], (int)eventInfo.endTime[1], (int)eventInfo.endTime[2],
                (int)eventInfo.endTime[3], (int)eventInfo.endTime[4], (int)eventInfo.endTime[5]);
            // The stored end is the packet's end passed through MRUtil.AddMinutes with 1, and
            // UpdateLeftTime counts down to this adjusted value.
            m_endTime = MRUtil.AddMinutes(m_endTime, 1);
            m_elementIcon.Data = MRUtil.GetElementIcon(m_element);
            m_battleCount.Data = (int)eventInfo.battleCount;
        }
        else
        {
            m_leftTimeString.Data = string.Empty;
        }

        // Runs in both branches, so a closed season switches the countdown to the next season's
        // start, but only if the update throttle allows it.
        UpdateLeftTime();
    }

    public void SetNextSeasonData(PKT_MR_SC_PVP_EVENT_NEXT_SEASON_INFO nextInfo)
    {
        // Nothing is stored unless notClosed is false. Otherwise the previous next-season values
        // remain.
        if(nextInfo.notClosed == false)
        {
            m_nextStartTime = new DateTime((int)nextInfo.nextSeasonStartTime[0], (int)nextInfo.nextSeasonStartTime[1], (int)nextInfo.nextSeasonStartTime[2],
                (int)nextInfo.nextSeasonStartTime[3], (int)nextInfo.nextSeasonStartTime[4], (int)nextInfo.nextSeasonStartTime[5]);
            m_nextStartTime = MRUtil.AddMinutes(m_nextStartTime, 1);
            m_nextElement = nextInfo.nextSeasonElement;

            // default(Element) is the enum's zero value. That value gets the "empty" image instead
            // of an element icon.
            if(m_nextElement == default(Element))
            {
                m_nextElementIcon.Data = AssetManager.ImageCompositor.Retrieve("empty");
            }
            else
            {
                m_nextElementIcon.Data = MRUtil.GetElementIcon(m_nextElement);
            }
        }
    }

    public void SetRankingDatas(PVPEventRankingInfo[] datas)
    {
        // Both the clear and each add pass false, and Notify is called once after the loop. An
        // empty array leaves the list empty and still notifies.
        m_rankingDataBinders.Clear(false);

        foreach(var data in datas)
        {
            // A new ColosseumRanking is created per entry, and the list keeps only its binder.
            ColosseumRanking rank = new ColosseumRanking(data);
            m_rankingDataBinders.AddData(rank.DataBinder, false);
        }

        m_rankingDataBinders.Notify();
    }

    public void SetRewardDatas(PVPReward[] datas)
    {
        // Rewards are split by type. Ranking and Percentage rows go to the ranking list,
        // BattleCount rows go to the battle-count list, and any other type is dropped. Both lists
        // are cleared first and notified after the loop.
        m_battleCntRewardDataBinders.Clear(false);
        m_rankingRewardDataBinders.Clear(false);

        foreach(var data in datas)
        {
            PVPRewardInfo rewardInfo = new PVPRewardInfo(data);
            switch(data.pvpRewardType)
            {
                case PVPRewardType.Ranking:
                case PVPRewardType.Percentage:
                    m_rankingRewardDataBinders.AddData(rewardInfo.DataBinder, false);
                    break;
                case PVPRewardType.BattleCount:
                    m_battleCntRewardDataBinders.AddData(rewardInfo.DataBinder, false);
                    break;
            }
        }

        m_battleCntRewardDataBinders.Notify();
        m_rankingRewardDataBinders.Notify();
    }

    public void SetEnemyDeck(CardInfo[] cardInfos)
    {
        // Each call starts a fresh deck, so cards from an earlier enemy never carry over.
        m_enemyDeck = new Deck();
        
        foreach(var info in cardInfos)
        {
            ActorData actorData = null;
            if(ItemType.Character == info.itemType)
            {
                actorData = new CharacterData((int)info.id, (int)info.level, (int)info.reinforceLevel, 0, 0L, info.gems);
                // registered is used as a 1-based slot, so registered 1 fills slot 0. Cards whose
                // itemType is neither Character nor Cardmon leave actorData null and are skipped
                // below.
                m_enemyDeck.SetCharacter(info.registered - 1, actorData.DataBinder);
            }
            else if(ItemType.Cardmon == info.itemType)
            {
                actorData = new CardmonData((int)info.id, (int)info.level, (int)info.reinforceLevel, 0, 0L, info.transformed, info.gems);
                m_enemyDeck.SetCardmon(info.registered - 1, actorData.DataBinder);
            }

            if(null == actorData) { continue; }

            // Indexes 0 to 2 of enchantedGems and gems are read, so both need at least three
            // entries. Slots holding 0 or less are skipped. For example, enchantedGems {0, 5, 0}
            // equips only slot 1, with gems[1] and enchant value 5.
            for(int i = 0; i < 3; ++i)
            {
                if(0 >= info.enchantedGems[i]) { continue; }

                actorData.SetEquipGemData(i, (int)info.gems[i], new int[] { info.enchantedGems[i] });
            }
        }
    }

    public void SetLastSeasonInfo(PKT_MR_SC_PVP_EVENT_LAST_SEASON_INFO lastSeasonPacket)
    {
        // The ranking list is rebuilt, and every last-season field is overwritten unconditionally
        // from the packet.
        m_lastSeasonInfos.Clear();

        foreach(var rankInfo in lastSeasonPacket.lastSeasonRankingList)
        {
            ColosseumRanking rank = new ColosseumRanking(rankInfo);
            m_lastSeasonInfos.Add(rank);
        }

        m_lastElement = lastSeasonPacket.lastSeasonElement;
        m_isExistLastInfo = lastSeasonPacket.lastSeasonUserInfoNotExists;
        m_lastRanking.Data = lastSeasonPacket.lastSeasonUserRanking;
        m_lastRankingPercentage.Data = (int)lastSeasonPacket.lastSeasonUserRankingPercentage;
        m_lastScore.Data = lastSeasonPacket.lastSeasonUserScore;
        m_lastWinCount.Data = (int)lastSeasonPacket.lastSeasonUserWinCount;
        m_lastLoseCount.Data = (int)lastSeasonPacket.lastSeasonUserLoseCount;
        m_lastBattleCount.Data = (int)lastSeasonPacket.lastSeasonUserBattleCount;
        m_lastElementIcon.Data = MRUtil.GetElementIcon(m_lastElement);
    }

    /// <summary>
    /// Returns at once unless the shared ColosseumLeftTime entry reports that its interval has
    /// passed. UpdateLastTime restarts that interval only after a real refresh, so calls in between
    /// change nothing.
    /// </summary>
    public void UpdateLeftTime()
    {
        if(false == SingleTon<MRUpdateTime>.Instance[InfoType.ColosseumLeftTime].IsOverTime())
        {
            return;
        }

        if(m_isOpen == true)
        {
            // Days are folded into hours. For example, 1 day 2 h 3 min 4 s gives 24 + 2 = 26 and
            // the text 26:03:04 after the fixed prefix. {0:00} only pads to at least two digits,
            // so 5 days shows 120 hours. A zero or negative span gives an empty string.
            TimeSpan term = m_endTime - SingleTon<MRTimer>.Instance.ServerTime;
            if(0 >= term.Ticks)
            {
                m_leftTimeString.Data = string.Empty;
            }
            else
            {
                long dayToHour = term.Days * 24;
                m_leftTimeString.Data = string.Format("#ff0000#{0:00}:{1:00}:{2:00}", dayToHour + term.Hours, term.Minutes, term.Seconds);
            }
        }
        else
        {
            // If SetNextSeasonData never stored a time, m_nextStartTime is default(DateTime), the
            // span is negative and the string is empty.
            TimeSpan term = m_nextStartTime - SingleTon<MRTimer>.Instance.ServerTime;
            if(0 >= term.Ticks)
            {
                m_leftTimeString.Data = string.Empty;
            }
            else
            {
                long dayToHour = term.Days * 24;
                m_leftTimeString.Data = string.Format("#ff0000#{0:00}:{1:00}:{2:00}", dayToHour + term.Hours, term.Minutes, term.Seconds);
            }
        }

        // Restarts the throttle interval only on the path that actually refreshed the string.
        SingleTon<MRUpdateTime>.Instance[InfoType.ColosseumLeftTime].UpdateLastTime();
    }

    private bool m_isOpen = false;
    private bool m_isExistLastInfo = false;
    private DateTime m_startTime;
    private DateTime m_endTime;
    private DateTime m_nextStartTime;
    private DataBinder m_dataBinder;
    private Deck m_enemyDeck;
    /// <summary>
    /// Stays NoElement until an open season arrives through SetData.
    /// </summary>
    private Element m_element = Element.NoElement;
    private DataSource<int> m_score = new DataSource<int>(0);
    private DataSource<int> m_prevAcquireScore = new DataSource<int>(0);
    private DataSource<int> m_rankUID = new DataSource<int>(0);
    private DataSource<int> m_ranking = new DataSource<int>(0);
    private DataSource<int> m_rankingPercentage = new DataSource<int>(0);
    private DataSource<int> m_battleCount = new DataSource<int>(0);
    private DataSource<int> m_winCount = new DataSource<int>(0);
    private DataSource<int> m_loseCount = new DataSource<int>(0);
    private DataSource<string> m_leftTimeString = new DataSource<string>(string.Empty);
    /// <summary>
    /// Stays null until SetData runs for an open season, and UI bound to "Element" sees null until
    /// then.
    /// </summary>
    private DataSource<ImageCompositor> m_elementIcon = new DataSource<ImageCompositor>(null);

    private Element m_lastElement = Element.NoElement;
    private DataSource<int> m_lastRanking = new DataSource<int>(0);
    private DataSource<int> m_lastRankingPercentage = new DataSource<int>(0);
    private DataSource<int> m_lastScore = new DataSource<int>(0);
    private DataSource<int> m_lastBattleCount = new DataSource<int>(0);
    private DataSource<int> m_lastWinCount = new DataSource<int>(0);
    private DataSource<int> m_lastLoseCount = new DataSource<int>(0);
    private DataSource<ImageCompositor> m_lastElementIcon = new DataSource<ImageCompositor>(null);
    
    private Element m_nextElement = Element.NoElement;
    /// <summary>
    /// Set only by SetNextSeasonData, either to the "empty" image or to the element icon.
    /// </summary>
    private DataSource<ImageCompositor> m_nextElementIcon = new DataSource<ImageCompositor>(null);
    private DataSource<string> m_nextLeftTimeString = new DataSource<string>(string.Empty);
    /// <summary>
    /// The names passed here are each list's own identifiers, and their binders are exposed through
    /// the properties above.
    /// </summary>
    private DataBinderList m_rankingDataBinders = new DataBinderList("RankingList");
    private DataBinderList m_battleCntRewardDataBinders = new DataBinderList("BattleCountRewards");
    private DataBinderList m_rankingRewardDataBinders = new DataBinderList("RankingRewards");

    private DataSource<string> m_enemyNickname = new DataSource<string>(string.Empty);
    private DataSource<int> m_enemyScore = new DataSource<int>(0);
    /// <summary>
    /// Filled only by SetLastSeasonInfo and handed out as a copy through LastSeasonRankingInfo.
    /// </summary>
    private List<ColosseumRanking> m_lastSeasonInfos = new System.Collections.Generic.List<ColosseumRanking>();
}
