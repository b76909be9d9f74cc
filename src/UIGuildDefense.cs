/*
 * Runs the guild defense lobby. It shows the guild's defense info and ranking list, offers two
 * optional starting items for the next battle and starts that battle. The chosen items are kept as
 * a bit mask in PlayData.GuildDefenseStartingItem, with each StartingItem value used as a flag.
 * That mask drives both the buttons' states and the cost sent with the start packet. Starting the
 * battle asks the server first and loads the stage scene only on a Success result. An OldSeason
 * result refreshes the lobby data instead.
 */
using SharedEngine.States;
using SharedEngine.UI;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;
using MR;

public class UIGuildDefense : StateEventScript
{
    private UIRoot m_uiRoot;
    private Button m_increaseAtk;
    private Button m_increaseDef;
    private ListBox m_recordList;

    /// <summary>
    /// Screen-owned binders for the two item buttons. They let the shown price differ from the
    /// table row's price.
    /// </summary>
    private DataBinder m_increaseAtkDataBinder = new DataBinder();
    private DataBinder m_increaseDefDataBinder = new DataBinder();
    private DataSource<int> m_increaseAtkPrice = new DataSource<int>(0);
    private DataSource<int> m_increaseDefPrice = new DataSource<int>(0);

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_recordList = m_uiRoot.FindChild<ListBox>("GuildRecordList");
        m_increaseAtk = m_uiRoot.FindChild<Button>("ItemBuy01");
        m_increaseDef = m_uiRoot.FindChild<Button>("ItemBuy02");
        m_increaseAtk.ButtonCallback = OnSelectItem;
        m_increaseDef.ButtonCallback = OnSelectItem;
    }

    public override void OnEnableUI()
    {
        UpdateStartingItemBtns();
        ReqGuildDefensePacket();
    }

    public override void OnDisableUI()
    {
    }

    /// <summary>
    /// When the screen regains focus, it syncs the deck and redraws the item buttons, so the mask
    /// and prices are current again.
    /// </summary>
    public override void OnFocus()
    {
        Deck.Sync(true);
        UpdateStartingItemBtns();
    }

    public override void OnLostFocus()
    {
    }

    public void CloseSelf()
    {
        UIManager.Instance.CloseLastLayer();
    }

    public void OnShowReward()
    {
        UIManager.Instance.Open("GuildDefenseRewardFrame", (DataBinder)null, true);
    }

    public void OnOpenDeckSetting()
    {
        UIManager.Instance.Open("DeckSettingFrame", (DataBinder)null, true);
    }

    public void OnAttack()
    {
        // With no battles left, the player sees a message box and no packet is sent.
        if (0 >= SingleTon<UserData>.Instance.Guild.GuildDefenseBattleCount)
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 787, 21, (ButtonCallback)null, (ButtonCallback)null, (DataBinder)null);
            return;
        }

        PKT_MR_CS_GUILD_DEFENSE_START packet = new PKT_MR_CS_GUILD_DEFENSE_START();
        // Sends the cost of the items currently set in the mask, together with the season the
        // client believes is current.
        packet.m_startingItemCost = MRUtil.GetStartingItemCost(PlayData.GuildDefenseStartingItem);
        packet.season = SingleTon<UserData>.Instance.Guild.GuildDefenseSeason;
        Log.Info("GuildDefense Season : " + packet.season);

        MRNetwork.GameServer.Enqueue(packet, () =>
        {
            // If the server reports an old season, the lobby data is requested again and the scene
            // is not loaded.
            if (GuildDefenseStart.OldSeason == MRResult.GuildDefenseStartResult)
            {
                ReqGuildDefensePacket();
                return;
            }

            if (GuildDefenseStart.Success == MRResult.GuildDefenseStartResult)
            {
                GoToGuildDefense();
            }
        });
    }

    public void OnShowRanking()
    {
        UIManager.Instance.Open("GuildDefenseRankingFrame", (DataBinder)null, true);
    }

    private void ReqGuildDefensePacket()
    {
        // Both packets are enqueued with one callback, which binds the screen root to the guild
        // defense data.
        MRNetwork.GameServer.Enqueue(new PKT_MR_CS_GUILD_DEFENSE_INFO(), new PKT_MR_CS_GUILD_DEFENSE_GUILD_RECORD(), () =>
        {
            m_uiRoot.DataBinder = SingleTon<UserData>.Instance.Guild.GuildDefenseDataBinder;

            // The record list and its tap handler are set only when a ranking binder exists.
            if (null != SingleTon<GuildDefenseRecord>.Instance.GuildRankingDataBinder)
            {
                m_recordList.DataBinder = SingleTon<GuildDefenseRecord>.Instance.GuildRankingDataBinder;
                m_recordList.SelectedCallback = (UIElement selectedUI) =>
                {
                    // Tapping a row searches for that guild by name and opens its view only when
                    // the search yields a guild with a binder.
                    PKT_MR_CS_GUILD_SEARCH searchPacket = new PKT_MR_CS_GUILD_SEARCH();
                    searchPacket.guildName = selectedUI.DataBinder.Get<string>("NameTextString");
                    MRNetwork.GameServer.Enqueue(searchPacket, () =>
                    {
                        if (null != SingleTon<Guild>.Instance.SearchGuild && null != SingleTon<Guild>.Instance.SearchGuild.DataBinder)
                        {
                            UIManager.Instance.Open("GuildViewFrame", SingleTon<Guild>.Instance.SearchGuild.DataBinder, true);
                        }
                    });
                };
            }
        });
    }

    private void OnSelectItem(UIElement button, DataBinder dataBinder = null)
    {
        // Reads the table row through the "Self" entry that the copied binder carries.
        StartingItemProperty property = button.DataBinder.Get<StartingItemProperty>("Self");
        int totalPrice = MRUtil.StartingItemTotalPrice(PlayData.GuildDefenseStartingItem);
        // A negative total from MRUtil stops the toggle before anything changes.
        if (0 > totalPrice)
            return;

        // An Idle button is being selected. The gold check covers the already chosen items plus
        // this one.
        if ("Idle" == button.StateManager.CurrentState.name)
        {
            if (!MRUtil.IsEnoughItem(ItemType.Gold, totalPrice + property.Price))
                return;

            button.SetTransition("Selected");
            // Sets this item's bit in the mask, so two selected items combine into one value.
            PlayData.GuildDefenseStartingItem |= (int)property.name;
            return;
        }

        button.SetTransition("Idle");
        // The bit is XORed away only when it is set, because XOR alone would turn a cleared bit
        // back on.
        if (0 != (PlayData.GuildDefenseStartingItem & (int)property.name))
        {
            PlayData.GuildDefenseStartingItem ^= (int)property.name;
        }
    }

    private void GoToGuildDefense()
    {
        // Looks up the stage row by the guild's current stage ID and hands its scene name to the
        // loading frame.
        GuildDefenseProperty property = GuildDefenseTable.GetProperty(SingleTon<UserData>.Instance.Guild.GuildDefenseStageID);
        UILoading.NextTransition = "GuildDefense";
        UILoading.NextSceneName = property.scene;
        UIManager.Instance.OpenLoadingFrame();
    }

    private void UpdateStartingItemBtns()
    {
        // If MRUtil reports the stored mask as invalid, the selection is reset to no items.
        bool isValid = MRUtil.UpdateStartingItemBtns(m_increaseAtk, m_increaseDef, null, PlayData.GuildDefenseStartingItem);
        if (!isValid)
        {
            PlayData.GuildDefenseStartingItem = 0;
        }

        StartingItemProperty atkProperty = StartingItemTable.GetProperty(StartingItem.IncreaseAtk);
        StartingItemProperty defProperty = StartingItemTable.GetProperty(StartingItem.IncreaseDef);

        m_increaseAtkDataBinder.Copy(atkProperty.DataBinder);
        // PriceNumber is pointed at a local source, so a VIP-free price can show 0 while the table
        // row's Price stays unchanged.
        m_increaseAtkDataBinder.SetDelegator<int>("PriceNumber", m_increaseAtkPrice.Delegator);
        m_increaseDefDataBinder.Copy(defProperty.DataBinder);
        m_increaseDefDataBinder.SetDelegator<int>("PriceNumber", m_increaseDefPrice.Delegator);

        m_increaseAtkPrice.Data = SingleTon<VIPDatas>.Instance.IsFreeAttackUp() ? 0 : atkProperty.Price;
        m_increaseDefPrice.Data = SingleTon<VIPDatas>.Instance.IsFreeDefenseUp() ? 0 : defProperty.Price;

        m_increaseAtk.DataBinder = m_increaseAtkDataBinder;
        m_increaseDef.DataBinder = m_increaseDefDataBinder;
    }
}
