/*
 * Shows the Facebook invite reward list, rebinding it to FacebookReward's binder on every enable.
 * It sends a reward-info request to the game server only when MRUtil.IsTimeOver reports 120
 * seconds past the last send time.
 */
using SharedEngine.States;
using SharedEngine.UI;
using Shared.Data;
using Shared.Helper;
using MR;
using UnityEngine;

public class UIFacebookInviteReward : StateEventScript
{
    private float m_lastRecvTime = 0;
    private ListBox m_rewardListBox;

    public void Awake()
    {
        UIRoot uiRoot = GetComponent<UIRoot>();
        m_rewardListBox = uiRoot.FindChild<ListBox>("Rewards");
    }

    public override void OnEnableUI()
    {
        m_rewardListBox.DataBinder = FacebookReward.Instance.DataBinder;

        if(MRUtil.IsTimeOver(m_lastRecvTime, 120))
        {
            // The time is stamped when the request is queued, not when a reply arrives, so the
            // window counts from the send.
            m_lastRecvTime = Time.realtimeSinceStartup;
            MRNetwork.GameServer.Enqueue(new PKT_MR_CS_FACEBOOK_FRIEND_REWARD_INFO());
        }
    }

    public override void OnDisableUI()
    {
    }

    public override void OnFocus()
    {
    }

    public override void OnLostFocus()
    {
    }

    public void CloseSelf()
    {
        UIManager.Instance.Close("FBFriendRewardFrame");
    }
}
