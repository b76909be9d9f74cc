/*
 * Shows guild defense rankings in two lists, one for guilds and one for guild members. On enable
 * it queues both record requests and binds the lists inside the completion callback. Picking a
 * guild row searches that guild by name and opens its view once the reply has filled
 * Guild.Instance.SearchGuild. Picking a member row requests that player's friend card.
 */
using UnityEngine;
using SharedEngine.States;
using SharedEngine.UI;
using Shared.Data;
using Shared.Helper;

public class UIGuildDefenseRanking : StateEventScript
{
    private ListBox m_guildRecordListBox;
    private ListBox m_guildMemberRecordListBox;

    public void Awake()
    {
        UIRoot uiRoot = GetComponent<UIRoot>();
        m_guildRecordListBox       = uiRoot.FindChild<ListBox>("GuildRecordList");
        m_guildMemberRecordListBox = uiRoot.FindChild<ListBox>("GuildMemberRecordList");

        m_guildRecordListBox.SelectedCallback = (selectedUI) =>
        {
            var packet = new PKT_MR_CS_GUILD_SEARCH();
            // The row's "NameTextString" value is used as the guild name to search.
            packet.guildName = selectedUI.DataBinder.Get<string>("NameTextString");

            MRNetwork.GameServer.Enqueue(packet, () => 
            { 
                // The view opens only if the search produced a guild with a binder, so a failed
                // search opens nothing.
                if(Guild.Instance.SearchGuild != null && Guild.Instance.SearchGuild.DataBinder != null)
                {
                    UIManager.Instance.Open("GuildViewFrame", Guild.Instance.SearchGuild.DataBinder);
                }
            });
        };

        m_guildMemberRecordListBox.SelectedCallback = (selectedUI) =>
        {
            string nickname = selectedUI.DataBinder.Get<string>("NameTextString");
            // Empty names and the player's own nickname are ignored, so selecting yourself sends
            // no request.
            if (string.IsNullOrEmpty(nickname) || nickname == UserData.Instance.Nickname) return;

                var packet = new PKT_MR_CS_FRIEND_CARD_INFO();
                packet.friendNickName = nickname;

                // The nickname is stored in MRResult before the request is queued.
                MRResult.SelectedNickname = nickname;
                MRNetwork.GameServer.Enqueue(packet);
        };
    }

    public override void OnEnableUI()
    {
        // Both record packets share one callback, and the list binders are assigned only there.
        MRNetwork.GameServer.Enqueue(new PKT_MR_CS_GUILD_DEFENSE_GUILD_RECORD(),
        new PKT_MR_CS_GUILD_DEFENSE_MEMBER_RECORD(), 
        () =>
        {
            m_guildRecordListBox.DataBinder       = GuildDefenseRecord.Instance.GuildRankingDataBinder;
            m_guildMemberRecordListBox.DataBinder = GuildDefenseRecord.Instance.MemberRankingDataBinder;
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

    public void PreviousRanking()
    {
        UIManager.Instance.Open("GuildDefensePrevRankingFrame");
    }

    public void CloseSelf()
    {
        UIManager.Instance.CloseLastLayer();
    }
}
