/*
 * Holds guild and ranking UI data. UIGuildChangeMark fills a list with the marks allowed for the
 * guild's level and previews the one picked. On confirm it sends a set-mark packet and closes from
 * the callback given to the network queue; picking nothing, or the mark already in use, just
 * closes. WorldBossRewardInfo and PVPRankingData each wrap one server record in DataSource fields,
 * exposed through a DataBinder under fixed keys. The PVPRanking singleton rebuilds its bound list
 * from an array of those records.
 */
using UnityEngine;
using Shared.Data;
using Shared.Helper;
using SharedEngine.Game;
using SharedEngine.States;
using SharedEngine.UI;
using SharedEngine.Network;


public class UIGuildChangeMark : StateEventScript
{
    ListBox m_markListBox;
    ImageBox m_currentImage;
    ImageBox m_changeImage;
    /// <summary>
    /// Mark last chosen in the list; cleared on disable so a reopened window starts with no pending
    /// change.
    /// </summary>
    GuildMarkProperty m_selectedProperty;

    public void Awake()
    {
        UIRoot uiRoot = GetComponent<UIRoot>();
        m_currentImage = uiRoot.FindChild<ImageBox>("GuildMark");
        m_changeImage = uiRoot.FindChild<ImageBox>("ChangeMark");
        m_markListBox = uiRoot.FindChild<ListBox>("Marks");
        // Every list selection goes through EquipMark, which only previews; nothing is sent until
        // ChangeMark.
        m_markListBox.SelectedCallback = EquipMark;
    }

    public override void OnEnableUI()
    {
        // The binder is rebuilt on each enable from the guild's current level, so the list follows
        // a level change between openings.
        m_markListBox.DataBinder = GuildMarkTable.GetMarkDataBinder(UserData.Instance.Guild.Level);
        m_currentImage.ChangeImage(UserData.Instance.Guild.Mark);
    }

    public override void OnDisableUI()
    {
        m_selectedProperty = null;
    }

    public override void OnFocus()
    {
    }

    public override void OnLostFocus()
    {
    }

    public void CloseSelf()
    {
        UIManager.Instance.CloseLastLayer();
    }

    public void ChangeMark()
    {
        if(null == m_selectedProperty)
        {
            CloseSelf();
            return;
        }
        
        // Choosing the mark already in use sends nothing.
        if(m_selectedProperty.Image == UserData.Instance.Guild.Mark)
        {
            CloseSelf();
            return;
        }
        
        PKT_MR_CS_GUILD_SET_MARK dataSender = new PKT_MR_CS_GUILD_SET_MARK();
        // The cast keeps only the low eight bits of id, so an id of 257 would go out as 1.
        dataSender.mark = (byte)m_selectedProperty.id;

        MRResult.GuildMark = (byte)m_selectedProperty.id;
        // The window closes inside the callback passed to Enqueue, not right after queuing.
        MRNetwork.GameServer.Enqueue(dataSender, () =>
        {
            CloseSelf();
        });

    }

    void EquipMark(UIElement selectedUI)
    {
        // Entries without a binder are ignored and the previous choice stays.
        if (null == selectedUI.DataBinder)
        {
            return;
        }
        // The list entry's binder exposes its GuildMarkProperty under the key Self.
        m_selectedProperty = selectedUI.DataBinder.Get<GuildMarkProperty>("Self");
		Shared.UnityDebug.Log.Error(null != m_selectedProperty, "GuildMarkProperty가 존재하지 않습니다.");
		m_changeImage.ChangeImage(m_selectedProperty.Image);
    }

}

/// <summary>
/// Turns one world boss reward record into bindable values: a range text or rank image, the item
/// icon, its name text ID and the item count.
/// </summary>
public class WorldBossRewardInfo
{
    MR.WorldBossReward m_worldBossReward;

    DataBinder m_dataBinder;
    DataSource<string> m_range = new DataSource<string>("");
    DataSource<int> m_itemCount = new DataSource<int>(0);
    DataSource<ImageCompositor> m_icon = new DataSource<ImageCompositor>(null);
    DataSource<ImageCompositor> m_rankingImage = new DataSource<ImageCompositor>(null);
    DataSource<int> m_desc = new DataSource<int>(0);

    public WorldBossRewardInfo(MR.WorldBossReward data)
    {
        m_worldBossReward = data;
        SetData();
    }

    public DataBinder DataBinder
    {
        get
        {
            // Built on first access and then reused; it wraps the same DataSources that SetData
            // already filled in the constructor, so those values are visible at once.
            if (null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator<string>(
                    "RewardRangeString",
                    m_range.Delegator);

                m_dataBinder.SetDelegator<int>(
                    "ItemCountNumber",
                    m_itemCount.Delegator);

                m_dataBinder.SetDelegator<int>(
                    "DescID",
                    m_desc.Delegator);

                m_dataBinder.SetDelegator<ImageCompositor>(
                    "ItemIcon",
                    m_icon.Delegator);

                m_dataBinder.SetDelegator<ImageCompositor>(
                    "RankingImage",
                    m_rankingImage.Delegator);
            }

            return m_dataBinder;
        }
    }
    void SetData()
    {
        switch (m_worldBossReward.rewardType)
        {
            case MR.WorldBossRewardType.TotalScoreRanking:
                // A reward for exactly rank 1, 2 or 3 gets a rank image and leaves the range text
                // empty; any other single rank uses text 246 with one number, and a span of ranks
                // uses text 256 with start and end.
                if (m_worldBossReward.start == m_worldBossReward.end)
                {
                    switch(m_worldBossReward.start)
                    {
                    case 1:
                        m_rankingImage.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_ranking_reward01");
                        break;
                    case 2:
                        m_rankingImage.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_ranking_reward02");
                        break;
                    case 3:
                        m_rankingImage.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_ranking_reward03");
                        break;
                    default:
                        SetRangeData(246);
                        break;
                    }
                }
                else
                {
                    SetRangeData(256);
                }
                break;
            case MR.WorldBossRewardType.TotalScorePercentage:
                SetRangeData(255);
                break;
            case MR.WorldBossRewardType.BattleCount:
                SetRangeData(257);
                break;
        }
        // Reward types not matched above keep the default range text and rank image; the icon,
        // name ID and count below are set for every type.
        m_icon.Data = MRUtil.GetItemIcon(m_worldBossReward.itemType, m_worldBossReward.itemID);
        m_desc.Data = MRUtil.GetNameID(m_worldBossReward.itemType, m_worldBossReward.itemID);
        m_itemCount.Data = m_worldBossReward.itemCount;
    }

    void SetRangeData(int textID)
    {
        string text = "";
        StringTable.GetProperty(textID, ref text);
        // For start 5 and end 10 both numbers are passed to the format; for start and end both 5
        // only one argument is passed, so only {0} gets a value.
        m_range.Data = (m_worldBossReward.start == m_worldBossReward.end) ?
            string.Format(text, m_worldBossReward.start) :
            string.Format(text, m_worldBossReward.start, m_worldBossReward.end);
    }
}

public class PVPRankingData
{
    /// <summary>
    /// Unlike WorldBossRewardInfo, this binder is created eagerly; the constructor registers the
    /// delegators first and sets the values after.
    /// </summary>
    DataBinder m_dataBinder = new DataBinder();
    DataSource<string> m_nickname = new DataSource<string>("");
    DataSource<int> m_score = new DataSource<int>(0);
    DataSource<int> m_ranking = new DataSource<int>(0);

    public PVPRankingData(MR.PVPRankingInfo data)
    {
        m_dataBinder.SetDelegator<string>(
            "NicknameString",
            m_nickname.Delegator);

        m_dataBinder.SetDelegator<int>(
            "PVPPointNumber",
            m_score.Delegator);

        m_dataBinder.SetDelegator<int>(
            "RankingNumber",
            m_ranking.Delegator);

        m_nickname.Data = data.nickName;
        m_score.Data = data.score;
        m_ranking.Data = data.ranking;
    }

    public DataBinder DataBinder
    {
        get
        {
            return m_dataBinder;
        }
    }

}

public class PVPRanking : SingleTon<PVPRanking>
{
    DataBinderList m_rankingDatas = new DataBinderList("RankingList");

    PVPRanking() { }

    public DataBinder DataBinder
    {
        get
        {
            return m_rankingDatas.SelfDataBinder;
        }
    }

    /// <summary>
    /// Replaces the whole list: it is cleared, each record is added with false as the second
    /// argument, and Notify runs once after the loop, also for an empty array.
    /// </summary>
    public void SetDatas(MR.PVPRankingInfo[] datas)
    {
        m_rankingDatas.Clear();
        foreach (var rankingData in datas)
        {
            PVPRankingData data = new PVPRankingData(rankingData);
            m_rankingDatas.AddData(data.DataBinder, false);
        }
        m_rankingDatas.Notify();
    }
}
