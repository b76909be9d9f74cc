/*
 * Wraps one Facebook invitation reward as UI data. The constructor turns the reward's milestone
 * number and item into data sources, and the DataBinder property exposes them under four keys the
 * UI reads.
 */
using UnityEngine;
using SharedEngine.UI;
using SharedEngine.Game;
using MR;
using Shared.Data;

public class FacebookInviteRewardInfo {
    private DataBinder m_dataBinder;

    /// <summary>
    /// Built lazily on first read and cached, binding the four sources to the keys ItemCountNumber,
    /// DescID, ItemIcon and TextImage.
    /// </summary>
    public DataBinder DataBinder {
        get {
            if(m_dataBinder == null) {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator("ItemCountNumber", m_itemCount.Delegator);
                m_dataBinder.SetDelegator("DescID", m_desc.Delegator);
                m_dataBinder.SetDelegator("ItemIcon", m_icon.Delegator);
                m_dataBinder.SetDelegator("TextImage", m_inviteCountImage.Delegator);
            }
            return m_dataBinder;
        }
    }
    private DataSource<int> m_itemCount = new DataSource<int>(0);
    private DataSource<ImageCompositor> m_icon = new DataSource<ImageCompositor>(null);
    private DataSource<ImageCompositor> m_inviteCountImage = new DataSource<ImageCompositor>(null);
    private DataSource<int> m_desc = new DataSource<int>(0);

    public FacebookInviteRewardInfo(FacebookInvitationReward data) {
        // Only milestones 0, 10, 30 and 50 pick a text image and description ID. Any other number
        // keeps the null image and description 0, while the icon and count are set in every case.
        switch (data.number) {
            case 0:
                m_inviteCountImage.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_text_box_friendreward01");
                m_desc.Data = 548;
                break;
            case 10:
                m_inviteCountImage.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_text_box_friendreward02");
                m_desc.Data = 549;
                break;
            case 30:
                m_inviteCountImage.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_text_box_friendreward03");
                m_desc.Data = 550;
                break;
            case 50:
                m_inviteCountImage.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_text_box_friendreward04");
                m_desc.Data = 551;
                break;
            default:
                break;
        }
        m_icon.Data = MRUtil.GetItemIcon(data.itemType, data.itemID);
        m_itemCount.Data = data.itemCount;
    }
}
