/*
 * Shows guild defense rewards for the guild and for members in two lists. On enable it queues both
 * reward requests and binds each list to GuildDefenseReward's binders in the shared callback.
 * Closing pops the top UI layer.
 */
using UnityEngine;
using SharedEngine.States;
using SharedEngine.UI;
using Shared.Data;
using Shared.Helper;

public class UIGuildDefenseReward : StateEventScript
{
    private UIRoot m_uiRoot;
    private ListBox m_guildRewardListBox;
    private ListBox m_memberRewardListBox;

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_guildRewardListBox  = m_uiRoot.FindChild<ListBox>("GuildRewards");
        m_memberRewardListBox = m_uiRoot.FindChild<ListBox>("MemberRewards");
    }

    public override void OnEnableUI()
    {
        // Binding waits for the callback, so the lists are not bound to the reward binders before
        // the requests are sent.
        MRNetwork.GameServer.Enqueue(new PKT_MR_CS_GUILD_DEFENSE_GUILD_REWARD(),
            new PKT_MR_CS_GUILD_DEFENSE_MEMBER_REWARD(),
            () =>
            {
                m_guildRewardListBox.DataBinder  = GuildDefenseReward.Instance.GuildRewardDataBinder;
                m_memberRewardListBox.DataBinder = GuildDefenseReward.Instance.MemberRewardDataBinder;
            });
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
        UIManager.Instance.CloseLastLayer();
    }
}
