/*
 * Holds the display data for one world-raid reward and exposes it to the UI through a lazily built
 * DataBinder. The constructor picks a ranking image and a text-box image based on the reward type.
 * It then fills the item icon, name ID and count from the reward's item fields. The binder is
 * created on first access and publishes those sources under fixed keys.
 */
using Shared.Data;
using UnityEngine;
using Shared.Helper;
using SharedEngine.UI;
using MR;

using Shared;
using Shared.UnityDebug;

public class RaidReward
{
    private Shared.Data.DataBinder m_dataBinder;
    private Shared.Data.DataSource<int> m_itemCount = new Shared.Data.DataSource<int>(0);
    private Shared.Data.DataSource<SharedEngine.UI.ImageCompositor> m_icon
        = new Shared.Data.DataSource<SharedEngine.UI.ImageCompositor>(null);
    private Shared.Data.DataSource<SharedEngine.UI.ImageCompositor> m_rankingImage
        = new Shared.Data.DataSource<SharedEngine.UI.ImageCompositor>(null);
    private Shared.Data.DataSource<SharedEngine.UI.ImageCompositor> m_textImage
        = new Shared.Data.DataSource<SharedEngine.UI.ImageCompositor>(null);
    /// <summary>
    /// Holds a name ID from MRUtil.GetNameID rather than text; it is bound as "DescID".
    /// </summary>
    private Shared.Data.DataSource<int> m_desc = new Shared.Data.DataSource<int>(0);

    public RaidReward(WorldRaidReward reward)
    {
        switch (reward.rewardType)
        {
            case WorldRaidRewardType.Ranking:
                // The ranking is padded to at least two digits; for example, ranking 3 gives
                // "mp_ui_ranking_reward03" and ranking 12 gives "mp_ui_ranking_reward12".
                string imageID = string.Format("mp_ui_ranking_reward{0:00}", reward.ranking);
                m_rankingImage.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve(imageID);
                // Ranking rewards show the ranking image with an "empty" text image. The other
                // three types do the reverse, each with its own text box.
                m_textImage.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("empty");
                break;
            case WorldRaidRewardType.Discovery:
                m_rankingImage.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("empty");
                m_textImage.Data =
                    SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_text_box_directionreward01");
                break;
            case WorldRaidRewardType.Participation:
                m_rankingImage.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("empty");
                m_textImage.Data =
                    SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_text_box_joinreward01");
                break;
            case WorldRaidRewardType.LastDamage:
                m_rankingImage.Data = SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("empty");
                m_textImage.Data =
                    SharedEngine.Game.AssetManager.ImageCompositor.Retrieve("mp_ui_text_box_dealreward01");
                break;
        }

        // An unlisted reward type leaves both images at their null start values. The item fields
        // below are set for every type.
        m_icon.Data = MRUtil.GetItemIcon(reward.itemType, reward.itemID);
        m_desc.Data = MRUtil.GetNameID(reward.itemType, reward.itemID);
        m_itemCount.Data = reward.itemCount;
    }

    public DataBinder DataBinder
    {
        get
        {
            // Built once and then reused; the constructor has already filled the sources by the
            // time the binder can be read.
            if (null == m_dataBinder)
            {
                m_dataBinder = new Shared.Data.DataBinder();
                m_dataBinder.SetDelegator("ItemCountNumber", m_itemCount.Delegator);
                m_dataBinder.SetDelegator("DescID", m_desc.Delegator);
                m_dataBinder.SetDelegator("ItemIcon", m_icon.Delegator);
                m_dataBinder.SetDelegator("RankingImage", m_rankingImage.Delegator);
                m_dataBinder.SetDelegator("TextImage", m_textImage.Delegator);
            }

            return m_dataBinder;
        }
    }
}
