/*
 * Turns guild defense reward tables from the server into entries the UI can bind to.
 * GuildDefenseRewardInfo holds one reward row and exposes it through a lazily created DataBinder.
 * A row comes either from a guild-wide reward, a rank range paying guild gold, or from a
 * per-member item reward. The GuildDefenseReward singleton keeps one list for each kind and
 * rebuilds that list whole whenever a new array arrives.
 */
using Shared.Data;
using MR;
using SharedEngine.UI;
using Shared.Helper;

public class GuildDefenseRewardInfo
{
    DataBinder m_dataBinder = null;
    DataSource<string> m_range = new DataSource<string>("");
    DataSource<int> m_itemCount = new DataSource<int>(0);
    DataSource<ImageCompositor> m_icon = new DataSource<ImageCompositor>(null);
    DataSource<ImageCompositor> m_rankingImage = new DataSource<ImageCompositor>(null);


    /// <summary>
    /// DescID holds a string table ID for an item name; the guild constructor leaves it 0 and fills
    /// DescriptionString instead.
    /// </summary>
    DataSource<int> m_descID = new DataSource<int>(0);
    DataSource<string> m_description = new DataSource<string>(string.Empty);

    int m_start = 0;
    int m_end = 0;

    public GuildDefenseRewardInfo(MR.GuildReward data)
    {
        m_start = data.start;
        m_end = data.end;

        // A single-rank row for ranks 1 to 3 gets a ranking image. Only a real range gets the
        // range text, formatted from both bounds, e.g. start 4 and end 10 pass 4 and 10.
        if (m_start == m_end)
        {
            switch (m_start)
            {
                case 1:	m_rankingImage.Data = ImageCompositor.Retrieve("mp_ui_ranking_reward01");	break;
                case 2:	m_rankingImage.Data = ImageCompositor.Retrieve("mp_ui_ranking_reward02");	break;
                case 3:	m_rankingImage.Data = ImageCompositor.Retrieve("mp_ui_ranking_reward03");	break;
            }
        }
        else
        {
            string text = string.Empty;
            StringTable.GetProperty(256, ref text);
            m_range.Data = string.Format(text, m_start, m_end);
        }
        
        m_icon.Data = ImageCompositor.Retrieve("mp_ui_icon_reward_gold");

        m_descID.Data = 0;

        string temp = string.Empty;
        StringTable.GetProperty(792, ref temp);
        m_description.Data = string.Format(temp, data.guildGold);
    }

    public GuildDefenseRewardInfo(MR.MemberReward data)
    {
        // Member rewards show only the start rank as text and never set a ranking image.
        m_range.Data = data.start.ToString();
        m_icon.Data = MRUtil.GetItemIcon(data.itemType, data.itemID);
        m_descID.Data = MRUtil.GetNameID(data.itemType, data.itemID);
        m_description.Data = string.Empty;
        m_itemCount.Data = data.itemCount;
    }

    public DataBinder DataBinder
    {
        get
        {
            if (null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();

                m_dataBinder.SetDelegator("RewardRangeString", m_range.Delegator);
                m_dataBinder.SetDelegator("ItemCountNumber", m_itemCount.Delegator);
                m_dataBinder.SetDelegator("DescID", m_descID.Delegator);
                m_dataBinder.SetDelegator("DescriptionString", m_description.Delegator);
                m_dataBinder.SetDelegator("ItemIcon", m_icon.Delegator);
                m_dataBinder.SetDelegator("RankingImage", m_rankingImage.Delegator);
            }

            return m_dataBinder;
        }
    }
}

public class GuildDefenseReward : SingleTon<GuildDefenseReward>
{
    DataBinderList m_guildReward = new DataBinderList("GuildRewards");
    DataBinderList m_memberReward = new DataBinderList("MemberRewards");
    
    private GuildDefenseReward() { }

    public DataBinder GuildRewardDataBinder
    {
        get { return m_guildReward.SelfDataBinder; }
    }

    public DataBinder MemberRewardDataBinder
    {
        get { return m_memberReward.SelfDataBinder; }
    }

    /// <summary>
    /// Clears and refills the list, passing false to Clear and AddData, then calls Notify once
    /// after the loop; a null array throws at the foreach.
    /// </summary>
    public void SetGuildRewardDatas(MR.GuildReward[] datas)
    {
        m_guildReward.Clear(false);

        foreach (MR.GuildReward guildReward in datas)
        {
            GuildDefenseRewardInfo rewardData = new GuildDefenseRewardInfo(guildReward);
            m_guildReward.AddData(rewardData.DataBinder, false);
        }

        m_guildReward.Notify();
    }

    /// <summary>
    /// Same rebuild pattern as SetGuildRewardDatas, applied to member rewards.
    /// </summary>
    public void SetMemberRewardDatas(MR.MemberReward[] datas)
    {
        m_memberReward.Clear(false);

        foreach (MR.MemberReward memberReward in datas)
        {
            GuildDefenseRewardInfo rewardData = new GuildDefenseRewardInfo(memberReward);
            m_memberReward.AddData(rewardData.DataBinder, false);
        }

        m_memberReward.Notify();
    }

}
