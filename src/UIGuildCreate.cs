/*
 * Screen for creating a guild. It binds an editable name to the UI, checks that the name is not
 * empty, not longer than 48 characters and free of filtered words, and checks that the user has
 * enough gold for the creation cost. It then records the name globally and sends a create request
 * to the game server, and the screen closes when the server replies.
 */
using Shared;
using Shared.Data;
using Shared.Helper;
using SharedEngine.States;
using SharedEngine.UI;

public class UIGuildCreate : StateEventScript
{
    private DataSource<string> m_guildName = new DataSource<string>("", "GuildNameEdit");
    private UIRoot m_uiRoot = null;

    public void Awake()
    {
        m_uiRoot = this.GetComponent<UIRoot>();

        Button okButton = m_uiRoot.FindChild<Button>("OKButton");
        okButton.ButtonCallback = OnCreateGuildConfirm;
    }

    public override void OnEnableUI()
    {
        // The name source is rebound on each enable, so the edit field writes into m_guildName.
        m_uiRoot.DataBinder = m_guildName.SelfDataBinder;
    }

    public override void OnDisableUI() { }
    public override void OnFocus() { }
    public override void OnLostFocus() { }

    public void CloseSelf()
    {
        UIManager.Instance.Close(m_uiRoot.name);
    }

    void OnCreateGuildConfirm(UIElement button, DataBinder dataBinder = null)
    {
        if (string.IsNullOrEmpty(m_guildName.Data))
        {
            UIManager.Instance.OpenInstantMessageBox(736);
            return;
        }

        // Length counts UTF-16 characters, so a 49-character name is rejected with the same
        // message as an empty one.
        if (m_guildName.Data.Length > 48)
        {
            UIManager.Instance.OpenInstantMessageBox(736);
            return;
        }

        if (FilteringWordTable.IsContains(m_guildName.Data))
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 736, 21);
            return;
        }

        // If there is not enough gold, nothing is sent from here.
        if (MRUtil.IsEnoughItem(MR.BuyType.Gold, MRSettingTable.GuildCreateExpense))
        {
            // The name is stored globally before the request is queued.
            GlobalData.CreateGuildName = m_guildName.Data;
            MRNetwork.GameServer.Enqueue(
                new PKT_MR_CS_GUILD_CREATE { guildName = m_guildName.Data },
                () =>
                {
                    CloseSelf();
                });
        }
    }
}
