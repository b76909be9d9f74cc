/*
 * Shows the previous season's guild ranking and member ranking from the cached GuildDefenseRecord.
 * The lists are bound at once, and a refresh from the server follows only when MRUpdateTime allows
 * it. Tapping a guild row opens that guild's view, and tapping another player's row requests their
 * card.
 */
using SharedEngine.States;
using SharedEngine.UI;
using Shared.Helper;

public class UIGuildDefensePrevRanking : StateEventScript
{
    private UIRoot m_uiRoot;
    private ListBox m_guildRecordListBox;
    private ListBox m_guildMemberRecordListBox;

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_guildRecordListBox = m_uiRoot.FindChild<ListBox>("GuildRecordList");
        m_guildMemberRecordListBox = m_uiRoot.FindChild<ListBox>("GuildMemberRecordList");
    }

    public override void OnEnableUI()
    {
        // The cached data is shown right away, before any refresh is attempted.
        m_guildRecordListBox.DataBinder = SingleTon<GuildDefenseRecord>.Instance.PrevGuildRankingDataBinder;
        m_guildMemberRecordListBox.DataBinder = SingleTon<GuildDefenseRecord>.Instance.PrevMemberRankingDataBinder;

        // Tap handlers are attached on every open, so a throttled or failed refresh leaves the
        // lists tappable.
        m_guildRecordListBox.SelectedCallback = (UIElement selectedUI) =>
        {
            PKT_MR_CS_GUILD_SEARCH packet = new PKT_MR_CS_GUILD_SEARCH();
            packet.guildName = selectedUI.DataBinder.Get<string>("NameTextString");
            MRNetwork.GameServer.Enqueue(packet, () =>
            {
                if (null != SingleTon<Guild>.Instance.SearchGuild && null != SingleTon<Guild>.Instance.SearchGuild.DataBinder)
                {
                    UIManager.Instance.Open("GuildViewFrame", SingleTon<Guild>.Instance.SearchGuild.DataBinder, true);
                }
            });
        };

        m_guildMemberRecordListBox.SelectedCallback = OnSelectedMemberRecord;

        // Refreshes only when the GuildDefenseOldRecord timer reports it is over time.
        if (!SingleTon<MRUpdateTime>.Instance[InfoType.GuildDefenseOldRecord].IsOverTime())
            return;

        // The timestamp is updated before the request is sent, so reopening the screen while the
        // request is pending does not send it again.
        SingleTon<MRUpdateTime>.Instance[InfoType.GuildDefenseOldRecord].UpdateLastTime();
        MRNetwork.GameServer.Enqueue(new PKT_MR_CS_GUILD_DEFENSE_OLD_RECORD(), () =>
        {
            // Rebinds both lists after the response, so they pick up the binders the record holds
            // at that point.
            m_guildRecordListBox.DataBinder = SingleTon<GuildDefenseRecord>.Instance.PrevGuildRankingDataBinder;
            m_guildMemberRecordListBox.DataBinder = SingleTon<GuildDefenseRecord>.Instance.PrevMemberRankingDataBinder;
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

    private static void OnSelectedMemberRecord(UIElement selectedUI)
    {
        string nickname = selectedUI.DataBinder.Get<string>("NameTextString");
        // Rows with no name and the player's own row are ignored.
        if (string.IsNullOrEmpty(nickname) || nickname == SingleTon<UserData>.Instance.Nickname)
            return;

        PKT_MR_CS_FRIEND_CARD_INFO packet = new PKT_MR_CS_FRIEND_CARD_INFO();
        packet.friendNickName = nickname;
        // The nickname is also stored in MRResult when the card request is queued.
        MRResult.SelectedNickname = nickname;
        MRNetwork.GameServer.Enqueue(new MRProtocol[] { packet });
    }
}
