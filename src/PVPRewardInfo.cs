/*
 * Wraps one PVP reward row as a bindable entry. The constructor stores the row, and SetData
 * derives the range text or ranking image, the item icon, the name ID and the count, which the
 * lazily created DataBinder exposes under fixed keys.
 */
using Shared.Data;
using static SharedEngine.Game.AssetManager;

public class PVPRewardInfo
{
    MR.PVPReward m_pvpReward = null;
    DataBinder m_dataBinder = null;

    DataSource<string> m_range = new DataSource<string>("");
    DataSource<int> m_itemCount = new DataSource<int>(0);
    DataSource<SharedEngine.UI.ImageCompositor> m_icon = new DataSource<SharedEngine.UI.ImageCompositor>(null);
    DataSource<SharedEngine.UI.ImageCompositor> m_rankingImage = new DataSource<SharedEngine.UI.ImageCompositor>(null);
    /// <summary>
    /// Holds a string table ID for the item's name, not the text itself.
    /// </summary>
    DataSource<int> m_desc = new DataSource<int>(0);

    public PVPRewardInfo(MR.PVPReward data)
    {
        m_pvpReward = data;

        SetData();
    }

    public DataBinder DataBinder
    {
        get
        {
            if (m_dataBinder == null)
            {
                m_dataBinder = new DataBinder();

                m_dataBinder.SetDelegator("RewardRangeString", m_range.Delegator);
                m_dataBinder.SetDelegator("ItemCountNumber", m_itemCount.Delegator);
                m_dataBinder.SetDelegator("DescID", m_desc.Delegator);
                m_dataBinder.SetDelegator("ItemIcon", m_icon.Delegator);
                m_dataBinder.SetDelegator("RankingImage", m_rankingImage.Delegator);
            }

            return m_dataBinder;
        }
    }

    void SetData()
    {
        switch (m_pvpReward.pvpRewardType)
        {
            case MR.PVPRewardType.Ranking:
                // Ranking rows pick their display by span. A range uses text 256 with both bounds,
                // ranks 1 to 3 get an image and no text, and any other single rank uses text 246,
                // e.g. start = end = 7 formats only 7.
                if (m_pvpReward.start != m_pvpReward.end)
                {
                    SetRangeData(256);
                }
                else
                {
                    switch (m_pvpReward.start)
                    {
                        case 1:
                            m_rankingImage.Data = ImageCompositor.Retrieve("mp_ui_ranking_reward01");
                            break;
                        case 2:
                            m_rankingImage.Data = ImageCompositor.Retrieve("mp_ui_ranking_reward02");
                            break;
                        case 3:
                            m_rankingImage.Data = ImageCompositor.Retrieve("mp_ui_ranking_reward03");
                            break;
                        default:
                            SetRangeData(246);
                            break;
                    }
                }
                break;
            // Percentage and battle-count rows always get range text; any other type gets no range
            // text or image, but the item values below are still set.
            case MR.PVPRewardType.Percentage:
                SetRangeData(255);
                break;
            case MR.PVPRewardType.BattleCount:
                SetRangeData(257);
                break;
        }

        m_icon.Data = MRUtil.GetItemIcon(m_pvpReward.itemType, m_pvpReward.itemID);
        m_desc.Data = MRUtil.GetNameID(m_pvpReward.itemType, m_pvpReward.itemID);
        m_itemCount.Data = m_pvpReward.itemCount;
    }

    void SetRangeData(int textID)
    {
        string text = "";

        StringTable.GetProperty(textID, ref text);

        // The argument count follows the row, not the text ID, so each format string must fit what
        // it receives: start 10 and end 20 pass both, start = end = 5 passes only 5.
        m_range.Data = (m_pvpReward.start == m_pvpReward.end) ? string.Format(text, m_pvpReward.start) : string.Format(text, m_pvpReward.start, m_pvpReward.end);
    }
}
