/*
 * Runs the part-time screen: a list of places, the selected place's contents and six-slot deck,
 * and gold and bonus collection. Selecting an unlocked place binds its data to the content and
 * deck frames and shows its deck actors. It also snapshots the deck into m_oldDeck and asks the
 * server to refresh that place's gold. A locked place goes through a purchase prompt, which is
 * blocked while the place before it is still locked. On regaining focus, the deck is compared with
 * the snapshot and sent only if it changed. Update ticks the selected place's bonus and gold
 * timers every half second.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Shared;
using Shared.Data;
using SharedEngine.UI;
using SharedEngine.Tables;
using SharedEngine.States;
using SharedEngine.Game;
using Shared.Helper;

internal class UIPartTime : StateEventScript
{
    UIRoot m_uiRoot;
    ListBox m_partTimeList;
    Canvas m_contentsFrame;
    Canvas m_deckFrame;
    UIElement m_currentUI = null;
    ImageBox m_getGoldIcon;
    ImageBox m_getBonusIcon;
    ImageBox m_bonusTextImage;
    /// <summary>
    /// Countdown in seconds to Update's next tick; it starts at 0, so the first tick runs on the
    /// first frame with a selection, and is then reset to 0.5 each tick.
    /// </summary>
    float m_deltaTime;
    PartTimeData m_selectedData;
    PartTimeData m_partTimeData;
    DataSource<int> m_bonusGoldRate = new DataSource<int>(0, "BonusGoldRateNumber");
    DataSource<int> m_bonusMultiple = new DataSource<int>(0, "BonusMultipleNumber");
    DynamicTextBox m_bonusGoldRateTextBox;
    DynamicTextBox m_bonusMultipleTextBox;
    /// <summary>
    /// Six-slot snapshot of the selected deck, holding item type and uid with 0 for an empty slot.
    /// It is taken on selection and again after each deck registration reply. IsChangedDeck
    /// compares against it, and registration packets send it as the old deck.
    /// </summary>
    MR.SlotInfo[] m_oldDeck = new MR.SlotInfo[6];

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_partTimeList = m_uiRoot.FindChild<ListBox>("PartTimeList");
        m_contentsFrame = m_uiRoot.FindChild<Canvas>("ContentsFrame");
        m_deckFrame = m_uiRoot.FindChild<Canvas>("DeckFrame");

        m_partTimeList.SelectedCallback = OnSelectedMap;
        Button button = m_uiRoot.FindChild<Button>("RecvAllButton");
        button.ButtonCallback = OnReqAllGold;
        button = m_uiRoot.FindChild<Button>("GoldGetButton");
        button.ButtonCallback = OnReqGold;
        button = m_uiRoot.FindChild<Button>("BonusGetButton");
        button.ButtonCallback = OnReqBonus;
        m_getGoldIcon = m_uiRoot.FindChild<ImageBox>("GoldGetIcon");
        m_getBonusIcon = m_uiRoot.FindChild<ImageBox>("BonusGetIcon");
        m_bonusTextImage = m_uiRoot.FindChild<ImageBox>("BonusTextImage");
        m_bonusGoldRateTextBox = m_uiRoot.FindChild<DynamicTextBox>("BonusGoldRate");
        m_bonusMultipleTextBox = m_uiRoot.FindChild<DynamicTextBox>("BonusMultiple");

        List<Button> deckSlotButtons = new List<Button>();
        // Every button found under the name CardSlot0 routes to OnTouchSlot, which tells slots
        // apart by the PartTimeDeckSlot in each button's binder.
        m_uiRoot.FindChildren<Button>("CardSlot0", ref deckSlotButtons);
        deckSlotButtons.ForEach(rhs => rhs.ButtonCallback = OnTouchSlot);

        // The snapshot entries are created up front so SetOldDeck and IsChangedDeck can write and
        // read their fields directly.
        for(int i = 0; i < 6; ++i)
        {
            m_oldDeck[i] = new MR.SlotInfo();
        }
    }

    public override void OnEnableUI()
    {
        m_partTimeList.DataBinder = SingleTon<PartTime>.Instance.DataBinder;

        foreach(UIElement uiElement in m_partTimeList.Children)
        {
            // Rows without a binder are skipped. Unlocked places get the Deactive icon state and
            // locked ones get Unlock.
            if(null != uiElement.DataBinder)
            {
                PartTimeData partTimeData = uiElement.DataBinder.Get<PartTimeData>("Self");
                if(partTimeData.IsUnlock)
                {
                    uiElement.FindChild<ImageBox>("Icon").SetTransition("Deactive");
                }
                else
                {
                    uiElement.FindChild<ImageBox>("Icon").SetTransition("Unlock");
                }
                
            }
        }

        // With no selection held, row 0 is selected; otherwise the row in m_currentUI is selected
        // again. OnDisableUI clears m_selectedData, so reopening the screen after it was disabled
        // starts at row 0.
        int index = null == m_selectedData ? 0 : m_partTimeList.GetItemIndex(m_currentUI);

        m_partTimeList.SelectItem(index);
        UpdateAcceptBonusState();

        m_bonusGoldRateTextBox.DataBinder = m_bonusGoldRate.SelfDataBinder;
        m_bonusMultipleTextBox.DataBinder = m_bonusMultiple.SelfDataBinder;
    }

    public override void OnDisableUI()
    {
        // Hides every rendered actor and drops the selection, which also stops Update's ticking
        // until a place is selected again.
        SingleTon<RenderActorManager>.Instance.SetAllInvisible();
        m_selectedData = null;
    }

    public override void OnFocus()
    {
        if(null != m_selectedData)
        {
            // The selected deck's actors are shown again, and a registration is built only when
            // IsChangedDeck finds a slot that differs from m_oldDeck.
            SingleTon<RenderActorManager>.Instance.SetVisible(m_selectedData.Deck.ActorDatas);

            // 이전과 다르면 패킷 요청
            if(IsChangedDeck())
            {
                MR.SlotInfo[] slot = new MR.SlotInfo[6];

                PartTimeDeckSlot[] deckSlot = m_selectedData.Deck.DeckSlots;
                for(int i = 0; i < 6; ++i)
                {
                    slot[i] = new MR.SlotInfo();
                    // Empty slots are sent as type 0 and uid 0, the same values SetOldDeck
                    // records, so an unchanged empty slot compares equal next time.
                    if(null == deckSlot[i].ActorData)
                    {
                        slot[i].itemType = 0;
                        slot[i].itemuid = 0;
                    }
                    else
                    {
                        slot[i].itemType = MRUtil.GetItemTypeFromActorType(deckSlot[i].ActorData.ActorType);
                        slot[i].itemuid = deckSlot[i].ActorData.UID;
                    }
                }

                // Runs on the server reply: it refreshes the bonus display and re-snapshots the
                // deck, so the next focus compares against the deck just sent.
                System.Action resultAction = () =>
                    {
                        UpdateAcceptBonusState();
                        SetOldDeck(m_selectedData.Deck.DeckSlots);
                    };

                PKT_MR_CS_REGISTER_PART_TIME_DECK info = new PKT_MR_CS_REGISTER_PART_TIME_DECK();
                info.newDeck = slot;
                info.partTimeid = (byte)m_selectedData.ID;
                info.oldDeck = m_oldDeck;
                MRNetwork.GameServer.Enqueue(info, resultAction);
            }
        }

        // VIP grade 0 shows no bonus. Otherwise the VIP row supplies the gold rate and the bonus
        // multiple, and a multiple of 1 is shown as 0, the same as no bonus. For example,
        // multiples 1 and 3 display as 0 and 3.
        if (0 != SingleTon<UserData>.Instance.VipGrade)
        {
            VIPData data = SingleTon<VIPDatas>.Instance.GetData(SingleTon<UserData>.Instance.VipGrade);

            m_bonusGoldRate.Data = data.AlbaGoldRate;
            m_bonusMultiple.Data = (1 == data.AlbaBonusMutiple ? 0 : data.AlbaBonusMutiple);
        }
        else
        {
            m_bonusGoldRate.Data = 0;
            m_bonusMultiple.Data = 0;
        }
    }

    public override void OnLostFocus()
    {
    }

    public void Update()
    {
        if(null == m_selectedData)
        {
            return;
        }

        m_deltaTime -= Time.deltaTime;
        if(0.0f >= m_deltaTime)
        {
            m_deltaTime = 0.5f;

            m_selectedData.UpdateBonusLeftTime();
            UpdateAcceptBonusState();

            if(m_selectedData.IsExpireGoldTime)
            {
                // Adds one Wage, capped at MaxGold, then restarts the gold timer at 60 seconds.
                // For example, Gold 90, Wage 20 and MaxGold 100 give 100, and the icon turns
                // Active only if IsExistAcceptGold reports gold to collect.
                m_selectedData.Gold = Mathf.Min(m_selectedData.Gold + m_selectedData.Wage, m_selectedData.MaxGold);
                m_selectedData.SetGoldLeftSecond(60);
                m_getGoldIcon.SetTransition(m_selectedData.IsExistAcceptGold ? "Active" : "Deactive");
            }
        }
    }

    public void CloseSelf()
    {
        UIManager.Instance.Close("PartTimeFrame");
    }

    public void OnOpenEquipFrame()
    {
        UIManager.Instance.Open("PartTimeDeckFrame");
    }



    void OnTouchSlot(UIElement button, DataBinder dataBinder)
    {
        // The touched slot is stored in GlobalData.SelectedPartTimeDeckSlot before a frame opens.
        // An empty slot opens the inventory frame and a filled slot opens the item info frame.
        GlobalData.SelectedPartTimeDeckSlot = dataBinder.Get<PartTimeDeckSlot>("Self");

        if(GlobalData.SelectedPartTimeDeckSlot.IsEmpty)
        {
            UIManager.Instance.Open("PartTimeDeckInvenFrame", null, true);
        }
        else
        {
            UIManager.Instance.Open("PartTimeDeckItemInfoFrame", null, true);
        }
    }

    void OnSelectedMap(UIElement uiElement)
    {
        m_partTimeData = uiElement.DataBinder.Get<PartTimeData>("Self");

        // Purchase is offered only when the place with the previous ID is unlocked or does not
        // exist; otherwise a message box opens and nothing else happens.
        if(false == m_partTimeData.IsUnlock)
        {
            // 이전 State 채크
            PartTimeData prevData = SingleTon<PartTime>.Instance.GetData(m_partTimeData.ID - 1);

            if(null != prevData && false == prevData.IsUnlock)
            {
                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 469, 21);
                return;
            }

            // After confirmation, the buy packet is queued only if MRUtil.IsEnoughItem passes for
            // the place's buy type and price. On the reply, the row's icon is set to Deactive, the
            // state given to unlocked rows in OnEnableUI.
            StringMap.RegisterString("price", m_partTimeData.Price.ToString());
            UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 717, 21, 14, (ui, binder) =>
                {
                    if(false == MRUtil.IsEnoughItem(m_partTimeData.BuyType, m_partTimeData.Price))
                    {
                        return;
                    }

                    PKT_MR_CS_BUY_PART_TIME_PLACE info = new PKT_MR_CS_BUY_PART_TIME_PLACE();
                    info.partTimeID = (byte)m_partTimeData.ID;
                    info.buyType = m_partTimeData.BuyType;
                    info.buyPrice = m_partTimeData.Price;
                    MRNetwork.GameServer.Enqueue(info, () =>
                        {
                            uiElement.FindChild<ImageBox>("Icon").SetTransition("Deactive");
                        });
                
                });

            // A locked place never becomes the selection, so m_selectedData and the frames keep
            // the previous place.
            return;
        }

        // The previous row's icon goes back to Deactive before the new row is marked Active.
        if(null != m_currentUI)
        {
            m_currentUI.FindChild<ImageBox>("Icon").SetTransition("Deactive");
        }

        m_currentUI = uiElement;
        m_currentUI.FindChild<ImageBox>("Icon").SetTransition("Active");

        m_selectedData = m_partTimeData;
        m_contentsFrame.DataBinder = m_selectedData.DataBinder;
        m_deckFrame.DataBinder = m_selectedData.Deck.DataBinder;

        GlobalData.SelectedPartTimeData = m_selectedData;

        UpdateAcceptBonusState();

        SingleTon<RenderActorManager>.Instance.SetVisible(m_selectedData.Deck.ActorDatas);
        // Snapshot taken at selection, so a later OnFocus re-registers only when the deck is
        // edited after this point.
        SetOldDeck(m_selectedData.Deck.DeckSlots);

        // Asks for this place's current gold; the reply callback sets the gold icon from
        // IsExistAcceptGold.
        PKT_MR_CS_UPDATE_PART_TIME_GOLD info2 = new PKT_MR_CS_UPDATE_PART_TIME_GOLD();
        info2.partTImeID = (byte)m_selectedData.ID;
        MRNetwork.GameServer.Enqueue(info2, ()=>
            {
                m_getGoldIcon.SetTransition(m_selectedData.IsExistAcceptGold ? "Active" : "Deactive");
            });
    }

    void OnReqAllGold(UIElement uiElement, DataBinder dataBinder)
    {
        // Sent only when the PartTime singleton reports gold to collect; the reply updates the
        // gold icon of the selected place only.
        if (false == SingleTon<PartTime>.Instance.IsExistAcceptGold)
        {
            return;
        }

        PKT_MR_CS_ACCEPT_PART_TIME_GOLD_ALL info = new PKT_MR_CS_ACCEPT_PART_TIME_GOLD_ALL();
        MRNetwork.GameServer.Enqueue(info, () =>
            {
                m_getGoldIcon.SetTransition(m_selectedData.IsExistAcceptGold ? "Active" : "Deactive");
            });
    }

    void OnReqGold(UIElement uiElement, DataBinder dataBinder)
    {
        // Collects gold for the selected place only when it has some to collect.
        if(false == m_selectedData.IsExistAcceptGold)
        {
            return;
        }

        PKT_MR_CS_ACCEPT_PART_TIME_GOLD info = new PKT_MR_CS_ACCEPT_PART_TIME_GOLD();
        info.partTImeID = (byte)m_selectedData.ID;
        MRNetwork.GameServer.Enqueue(info, () =>
            {
                m_getGoldIcon.SetTransition(m_selectedData.IsExistAcceptGold ? "Active" : "Deactive");
            });
    }

    void OnReqBonus(UIElement uiElement, DataBinder dataBinder)
    {
        // The bonus is claimed only once IsCompleteBonus is true; the reply refreshes the bonus
        // text and icon.
        if(false == m_selectedData.IsCompleteBonus)
        {
            return;
        }

        PKT_MR_CS_ACCEPT_PART_TIME_BONUS info = new PKT_MR_CS_ACCEPT_PART_TIME_BONUS();
        info.partTimeID = (byte)m_selectedData.ID;

        MRNetwork.GameServer.Enqueue(info, () =>
            {
                UpdateAcceptBonusState();
            });
    }

    public void OnViewSetItem()
    {
        UIManager.Instance.Open("PartTimeSetFrame", null, true);
    }

    /// <summary>
    /// After confirmation, every slot's actor binder is cleared locally before the packet is
    /// queued, not on the reply. An all-empty deck of six type-0, uid-0 slots is then registered
    /// with m_oldDeck as the old deck. The reply refreshes bonus state and re-snapshots, recording
    /// all zeros.
    /// </summary>
    public void OnResetDeck()
    {
        // 덱에 ITEM이 없는 경우 오픈 안함.
        PartTimeDeckSlot hasItem = Array.Find(m_selectedData.Deck.DeckSlots, rhs => false == rhs.IsEmpty);
        if(null == hasItem)
        {
            return;
        }

        UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 502, 0, 0,
                (button, dataBinder) =>
                {
                    // 덱 저장정보 리셋
                    // 서버 UI EMPTY 덱전송
                    foreach(PartTimeDeckSlot deckSlot in m_selectedData.Deck.DeckSlots)
                    {
                        deckSlot.ActorDataBinder = null;
                    }

                    MR.SlotInfo[] slot = new MR.SlotInfo[6];
                    for(int i = 0; i < 6; ++i)
                    {
                        slot[i] = new MR.SlotInfo();
                        slot[i].itemType = 0;
                        slot[i].itemuid = 0;
                    }

                
                    PKT_MR_CS_REGISTER_PART_TIME_DECK info = new PKT_MR_CS_REGISTER_PART_TIME_DECK();
                    info.newDeck = slot;
                    info.partTimeid = (byte)m_selectedData.ID;
                    info.oldDeck = m_oldDeck;
                    MRNetwork.GameServer.Enqueue(info, () =>
                        {
                            UpdateAcceptBonusState();
                            SetOldDeck(m_selectedData.Deck.DeckSlots);
                        });
                });
    }

    /// <summary>
    /// Three states. A running but unfinished bonus hides the text image and sets the get icon to
    /// Deactive. A finished bonus shows the Get text and sets the icon to Active. With no bonus
    /// running, the Bonus text is shown and the icon is set to Deactive.
    /// </summary>
    void UpdateAcceptBonusState()
    {
        if(m_selectedData.IsOnBonus)
        {
            if(false == m_selectedData.IsCompleteBonus)
            {
                m_bonusTextImage.IsActive = false;
                m_getBonusIcon.SetTransition("Deactive");
            }
            else
            {
                m_bonusTextImage.IsActive = true;
                m_bonusTextImage.SetTransition("Get");
                m_getBonusIcon.SetTransition("Active");
            }
        }
        else
        {
            m_bonusTextImage.IsActive = true;
            m_bonusTextImage.SetTransition("Bonus");
            m_getBonusIcon.SetTransition("Deactive");
        }
    }

    /// <summary>
    /// A slot counts as changed when the snapshot has uid 0 but the slot is filled, or when the
    /// snapshot has an item but the slot is empty or differs in item type or uid. For example,
    /// snapshot uid 0 with an empty slot is unchanged, while snapshot uid 55 against slot uid 56 is
    /// changed. The loop returns at the first difference.
    /// </summary>
    bool IsChangedDeck()
    {
        for(int i = 0; i < m_oldDeck.Length; ++i)
        {
            if(0 == m_oldDeck[i].itemuid)
            {
                if(false == m_selectedData.Deck.DeckSlots[i].IsEmpty)
                {
                    return true;
                }
            }
            else if(true == m_selectedData.Deck.DeckSlots[i].IsEmpty ||
                    m_oldDeck[i].itemType != MRUtil.GetItemTypeFromActorType(m_selectedData.Deck.DeckSlots[i].ActorType) ||
                    m_oldDeck[i].itemuid != m_selectedData.Deck.DeckSlots[i].UID)
                {
                    return true;
                }
        }

        return false;
    }

    void SetOldDeck(PartTimeDeckSlot[] deckSlots)
    {
        // Writes into the existing snapshot entries in place; a slot with no ActorData is stored
        // as type 0, uid 0.
        for(int i = 0; i < deckSlots.Length; ++i)
        {
            m_oldDeck[i].itemType = null == deckSlots[i].ActorData ? 0 : MRUtil.GetItemTypeFromActorType(deckSlots[i].ActorData.ActorType);
            m_oldDeck[i].itemuid = null == deckSlots[i].ActorData ? 0 : deckSlots[i].ActorData.UID;
        }
    }
}
