/*
 * Runs the inventory screen. Three tabs (character, cardmon, gem) each show a ListBox bound to the
 * matching UserData inventory. The selected tab sets m_visibleListBox, and the item count text,
 * the sort popup and the sell packet's item type all branch on it. The sell button works in two
 * steps: the first press enters sell mode, which locks the tabs and makes item taps toggle
 * SelectData entries. The second press totals the prices with any VIP bonus and asks for
 * confirmation before the sell packet is sent. ResetSellMode returns to normal mode and is called
 * from several paths, including after the server answers.
 */
using Shared;
using Shared.Data;
using Shared.Helper;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.States;
using SharedEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIInventory : StateEventScript
{
    /// <summary>
    /// Text in the form "owned/capacity", written by UpdateItemCount.
    /// </summary>
    private DataSource<string> m_itemCount = new DataSource<string>("");
    /// <summary>
    /// Text ID for the current sort label, taken from the actor or gem sort type.
    /// </summary>
    private DataSource<int> m_sortText = new DataSource<int>(0);

    private ListBox m_characterListBox;
    private ListBox m_cardmonListBox;
    private ListBox m_gemListBox;

    /// <summary>
    /// The list for the selected tab. Until a tab is selected it matches none of the three lists,
    /// so UpdateItemCount writes nothing and the sell packet keeps its default item type.
    /// </summary>
    private ListBox m_visibleListBox;
    private UIRoot m_uiRoot;

    /// <summary>
    /// Built on first use and then reused: it registers the item count, sort text and sell image
    /// sources under the names the root binds to.
    /// </summary>
    private Shared.Data.DataBinder DataBinder
    {
        get
        {
            if (m_dataBinder == null)
            {
                m_dataBinder = new Shared.Data.DataBinder();
                m_dataBinder.SetDelegator("ItemCountString", m_itemCount.Delegator);
                m_dataBinder.SetDelegator("SortText", m_sortText.Delegator);
                m_dataBinder.SetDelegator("SellTextImage", m_sellTextImage.Delegator);
            }

            return m_dataBinder;
        }
    }

    private Shared.Data.DataBinder m_dataBinder;

    /// <summary>
    /// Only the character and cardmon tabs create a new updater. Selecting the gem tab keeps the
    /// previous one, which goes on updating the last actor list.
    /// </summary>
    private RenderActorUpdater m_renderActorUpdater;

    /// <summary>
    /// Entries picked for sale. Each one is matched by uid, so a second tap on the same item
    /// removes it.
    /// </summary>
    private List<SelectData> m_selectedItem = new List<SelectData>();
    private List<Button> m_enchantButtons = new List<Button>();

    /// <summary>
    /// When true, list taps select items for sale instead of opening info.
    /// </summary>
    private bool m_isSellMode;
    private DataSource<ImageCompositor> m_sellTextImage = new DataSource<ImageCompositor>(null);

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();

        var characterContent = m_uiRoot.FindChild("CharacterView");
        var cardmonContent = m_uiRoot.FindChild("CardmonView");
        var gemContent = m_uiRoot.FindChild("GemView");

        m_characterListBox = characterContent.FindChild<ListBox>("Items");
        m_cardmonListBox = cardmonContent.FindChild<ListBox>("Items");
        m_gemListBox = gemContent.FindChild<ListBox>("Items");

        m_characterListBox.SelectedCallback = OnSelectedActorItem;
        m_cardmonListBox.SelectedCallback = OnSelectedActorItem;
        m_gemListBox.SelectedCallback = OnSelectedGemItem;

        m_uiRoot.FindChild<Tab>("CardmonTab").SelectedTabCallback = OnSelectedTab;
        m_uiRoot.FindChild<Tab>("CharacterTab").SelectedTabCallback = OnSelectedTab;
        m_uiRoot.FindChild<Tab>("GemTab").SelectedTabCallback = OnSelectedTab;

        m_uiRoot.FindChild<Button>("SortButton").ButtonCallback = OnOpenSortPopUp;
        m_uiRoot.FindChild<Button>("SellButton").ButtonCallback = OnSell;

        // Sets the normal sell label and unlocks the tabs before the screen is first enabled.
        ResetSellMode();

        // Each inventory is sorted once here, using the sort type stored in GlobalData.
        SingleTon<UserData>.Instance.CharacterInven.Sort(GlobalData.InvenSortType);
        SingleTon<UserData>.Instance.CardmonInven.Sort(GlobalData.InvenSortType);
        SingleTon<UserData>.Instance.GemInven.Sort(GlobalData.GemSortType);
    }

    public override void OnEnableUI()
    {
        m_uiRoot.DataBinder = DataBinder;

        m_characterListBox.DataBinder = SingleTon<UserData>.Instance.CharacterInven.DataBinder;
        m_cardmonListBox.DataBinder = SingleTon<UserData>.Instance.CardmonInven.DataBinder;
        m_gemListBox.DataBinder = SingleTon<UserData>.Instance.GemInven.DataBinder;

        // The enchant buttons are collected again on every enable and all wired to the same
        // handler.
        m_gemListBox.FindChildren<Button>("Enchant", ref m_enchantButtons);
        m_enchantButtons.ForEach((rhs) =>
        {
            rhs.ButtonCallback = OnInvokeEnchnatGem;
        });
    }

    public override void OnDisableUI()
    {
        // Leaving the screen hides every render actor and drops any selection for sale.
        SingleTon<RenderActorManager>.Instance.SetAllInvisible();

        ResetSellMode();
    }

    public override void OnFocus()
    {
        Resume();

        // Counts and enchant buttons are refreshed each time focus returns.
        UpdateItemCount();

        UpdateEnchantButton();
    }

    public override void OnLostFocus()
    {
        // Disabling the component stops Unity from calling Update, so the render actors stop
        // updating while another frame has focus.
        Pause();
    }

    public void Update()
    {
        if (null == m_renderActorUpdater)
        {
            return;
        }

        m_renderActorUpdater.Update();
    }

    #region Action
    public void CloseUI()
    {
        UIManager.Instance.Close("InventoryFrame");
    }
    #endregion

    private void OnSelectedTab(Tab tab, string name)
    {
        // Matches on part of the tab name: first "Character", then "Cardmon"; any other name is
        // treated as the gem tab.
        if (name.Contains("Character"))
        {
            m_visibleListBox = m_characterListBox;
            m_renderActorUpdater = new RenderActorUpdater(m_visibleListBox);
            m_sortText.Data = MRUtil.GetSortTypeTextID(GlobalData.InvenSortType);
        }
        else if (name.Contains("Cardmon"))
        {
            m_visibleListBox = m_cardmonListBox;
            m_renderActorUpdater = new RenderActorUpdater(m_visibleListBox);
            m_sortText.Data = MRUtil.GetSortTypeTextID(GlobalData.InvenSortType);
        }
        else
        {
            m_visibleListBox = m_gemListBox;
            m_sortText.Data = MRUtil.GetGemSortTypeTextID(GlobalData.GemSortType);
        }

        UpdateItemCount();
    }

    private void OnSell(UIElement button, Shared.Data.DataBinder dataBinder = null)
    {
        if (m_isSellMode)
        {
            // A second press with nothing selected just leaves sell mode.
            if (0 == m_selectedItem.Count)
            {
                ResetSellMode();
                return;
            }

            var price = 0;
            foreach (var data in m_selectedItem)
            {
                price += data.sellPrice;
            }

            // VIP bonus is price / 100 * SellGoldRate, cut to an int. For example, price 150 at
            // rate 3 gives 4.5, then 4, for a total of 154.
            if (0 != SingleTon<UserData>.Instance.VipGrade)
            {
                var vipData = SingleTon<VIPDatas>.Instance.GetData(SingleTon<UserData>.Instance.VipGrade);
                var extraGold = ((float)price) / (100.0f) * vipData.SellGoldRate;
                price += ((int)extraGold);
            }

            // Registers the total under "price" so the confirmation text can show it.
            StringMap.RegisterString("price", price.ToString());

            UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 328, 108, 14, OnRequestSell, OnCancelSell);
        }
        else
        {
            // First press: enter sell mode. The tabs are locked so every selection comes from one
            // list, which matters because OnRequestSell takes a single item type from the visible
            // list.
            m_isSellMode = true;

            m_sellTextImage.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_text_normal_check01");

            m_uiRoot.FindChild<Tab>("CardmonTab").IsTouchable = false;
            m_uiRoot.FindChild<Tab>("CharacterTab").IsTouchable = false;
            m_uiRoot.FindChild<Tab>("GemTab").IsTouchable = false;
        }
    }

    private void OnRequestSell(UIElement uiElement, Shared.Data.DataBinder dataBinder = null)
    {
        var packet = new PKT_MR_CS_SELL_ITEMS();

        if (m_visibleListBox == m_characterListBox)
        {
            packet.itemType = MR.ItemType.Character;
        }
        else if (m_visibleListBox == m_cardmonListBox)
        {
            packet.itemType = MR.ItemType.Cardmon;
        }
        else if (m_visibleListBox == m_gemListBox)
        {
            packet.itemType = MR.ItemType.Gem;
        }

        // The count is sent as a byte and each item ID as a short; actor selection is capped at 50
        // in OnSelectedActorItem.
        packet.itemCount = (byte)m_selectedItem.Count;

        for (var i = 0; i < m_selectedItem.Count; i++)
        {
            packet.itemUIDList.Add(m_selectedItem[i].uid);
            packet.itemIDList.Add((short)m_selectedItem[i].itemID);
            packet.sellingPriceList.Add(m_selectedItem[i].sellPrice);
        }

        // Once the server answers, the screen leaves sell mode, recounts items and resets the
        // actor updater so the list is redrawn.
        MRNetwork.GameServer.Enqueue(packet, () =>
        {
            ResetSellMode();

            UpdateItemCount();

            if (null != m_renderActorUpdater)
            {
                m_renderActorUpdater.Reset();
            }
        });
    }

    private void OnCancelSell(UIElement uiElement, Shared.Data.DataBinder dataBinder = null)
    {
        ResetSellMode();
    }

    private void ResetSellMode()
    {
        m_sellTextImage.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_text_normal_sell02");

        m_isSellMode = false;

        m_uiRoot.FindChild<Tab>("CardmonTab").IsTouchable = true;
        m_uiRoot.FindChild<Tab>("CharacterTab").IsTouchable = true;
        m_uiRoot.FindChild<Tab>("GemTab").IsTouchable = true;

        // Clear runs on each entry before the list is emptied.
        foreach (var item in m_selectedItem)
        {
            item.Clear();
        }

        m_selectedItem.Clear();
    }

    #region Actor
    private void OnSelectedActorItem(UIElement selectedUI)
    {
        // Stored globally before the branch so that the info frame and the checks below read the
        // same actor.
        GlobalData.SelectedActorData = selectedUI.DataBinder.Get<ActorData>("Self");

        if (false == m_isSellMode)
        {
            UIManager.Instance.Open("InvenItemInfoFrame");
        }
        else
        {
            var selectedActorData = GlobalData.SelectedActorData;

            // Any value other than -1 counts as registered in a slot, and the actor can't be sold.
            if (-1 != selectedActorData.RegisteredSlotIdx)
            {
                UIManager.Instance.OpenInstantMessageBox(372, 0);
                return;
            }

            // Actors found in PartTime can't be sold either.
            if (SingleTon<PartTime>.Instance.Contanis(selectedActorData.ActorType, selectedActorData.UID))
            {
                UIManager.Instance.OpenInstantMessageBox(431, 0);
                return;
            }

            var selectedData = m_selectedItem.Find((rhs) =>
            {
                return rhs.uid == GlobalData.SelectedActorData.UID;
            });

            if (null == selectedData)
            {
                // New selections stop at 50; removing an entry is always allowed.
                if (50 <= m_selectedItem.Count)
                {
                    UIManager.Instance.OpenInstantMessageBox(520, 0);
                    return;
                }

                var itemId = selectedActorData.ItemID;
                // For cardmon, the item ID sent is the origin property's id, not the actor's
                // ItemID.
                if (GlobalData.SelectedActorData is CardmonData)
                {
                    var cardmonData = (GlobalData.SelectedActorData as CardmonData);

                    itemId = cardmonData.OriginProperty.id;
                }

                // The last argument is true for actors here and false for gems in
                // OnSelectedGemItem.
                selectedData = new SelectData(selectedActorData.UID, itemId, selectedActorData.SellGold, selectedUI, true);
                m_selectedItem.Add(selectedData);
            }
            else
            {
                selectedData.Clear();
                m_selectedItem.Remove(selectedData);
            }
        }
    }
    #endregion

    #region Gem
    private void OnSelectedGemItem(UIElement selectedUI)
    {
        if (false == m_isSellMode)
        {
            // Outside sell mode, tapping a gem only shows a message.
            UIManager.Instance.OpenInstantMessageBox(501, 0);
        }
        else
        {
            var gemData = selectedUI.DataBinder.Get<GemData>("Self");
            var selectedData = m_selectedItem.Find((rhs) =>
            {
                return rhs.uid == gemData.UID;
            });

            if (null == selectedData)
            {
                selectedData = new SelectData(gemData.UID, gemData.ItemID, gemData.SellPrice, selectedUI, false);
                m_selectedItem.Add(selectedData);
            }
            else
            {
                selectedData.Clear();
                m_selectedItem.Remove(selectedData);
            }
        }
    }
    #endregion

    /// <summary>
    /// Turns Update back on and resets the actor updater if one exists; the binder argument isn't
    /// used.
    /// </summary>
    private void Resume(Shared.Data.DataBinder dataBinder = null)
    {
        enabled = true;

        if (null == m_renderActorUpdater)
        {
            return;
        }

        m_renderActorUpdater.Reset();
    }

    private void Pause()
    {
        enabled = false;
    }

    /// <summary>
    /// Capacities are fixed in the code: 50 characters, 100 cardmon, 50 gems. For example, 12
    /// characters shows "12/50". If no list matches, the text is left as it was.
    /// </summary>
    private void UpdateItemCount()
    {
        if (m_visibleListBox == m_characterListBox)
        {
            m_itemCount.Data = string.Format("{0}/{1}", SingleTon<UserData>.Instance.CharacterInven.ItemCount,
                50);
        }
        else if (m_visibleListBox == m_cardmonListBox)
        {
            m_itemCount.Data = string.Format("{0}/{1}", SingleTon<UserData>.Instance.CardmonInven.ItemCount,
                100);
        }
        else if (m_visibleListBox == m_gemListBox)
        {
            m_itemCount.Data = string.Format("{0}/{1}", SingleTon<UserData>.Instance.GemInven.ItemCount,
                50);
        }
    }

    private void OnOpenSortPopUp(UIElement button, Shared.Data.DataBinder dataBinder)
    {
        // Sorting is blocked in sell mode.
        if (m_isSellMode)
            return;

        if (m_visibleListBox == m_cardmonListBox || m_visibleListBox == m_characterListBox)
        {
            var popupUI = UIManager.Instance.Open("SortPopUpFrame");
            // The popup's own background button closes it without sorting.
            var bg = popupUI.GetComponent<Button>();
            bg.ButtonCallback = CloseActorSort;

            popupUI.FindChild<Button>("Grade").ButtonCallback = ActorSort;
            popupUI.FindChild<Button>("Element").ButtonCallback = ActorSort;
            popupUI.FindChild<Button>("UID").ButtonCallback = ActorSort;
            popupUI.FindChild<Button>("Level").ButtonCallback = ActorSort;
        }
        else if (m_visibleListBox == m_gemListBox)
        {
            var popupUI = UIManager.Instance.Open("GemSortPopUpFrame");
            var bg = popupUI.GetComponent<Button>();
            bg.ButtonCallback = CloseGemSort;

            popupUI.FindChild<Button>("Grade").ButtonCallback = GemSort;
            popupUI.FindChild<Button>("UID").ButtonCallback = GemSort;
            popupUI.FindChild<Button>("Type").ButtonCallback = GemSort;
        }
    }

    private void ActorSort(UIElement button, Shared.Data.DataBinder dataBinder = null)
    {
        // The clicked button's name (Grade, Element, UID or Level) is passed as the sort key, so
        // those button names must stay in line with what MRUtil accepts.
        MRUtil.SortActorInven(button.name);

        m_sortText.Data = MRUtil.GetSortTypeTextID(GlobalData.InvenSortType);

        // Resetting the updater after re-sorting lets the render actors follow the new order.
        if (null != m_renderActorUpdater)
        {
            m_renderActorUpdater.Reset();
        }

        CloseActorSort(null);
    }

    private void GemSort(UIElement button, Shared.Data.DataBinder dataBinder = null)
    {
        MRUtil.SortGemInven(button.name);

        m_sortText.Data = MRUtil.GetGemSortTypeTextID(GlobalData.GemSortType);

        CloseGemSort(null);
    }

    private void CloseActorSort(UIElement button, Shared.Data.DataBinder dataBinder = null)
    {
        UIManager.Instance.Close("SortPopUpFrame");
    }

    private void CloseGemSort(UIElement button, Shared.Data.DataBinder dataBinder = null)
    {
        UIManager.Instance.Close("GemSortPopUpFrame");
    }

    private void OnInvokeEnchnatGem(UIElement button, Shared.Data.DataBinder dataBinder)
    {
        // Enchanting is ignored in sell mode and for gems that are already enchanted.
        if (m_isSellMode)
        {
            return;
        }

        var gemData = button.DataBinder.Get<GemData>("Self");

        if (gemData.IsEnchanted)
        {
            return;
        }

        GlobalData.SelectedGemData = gemData;

        UIManager.Instance.Open("GemEnchantFrame");
    }

    #region Utility
    /// <summary>
    /// Hides the enchant button on enchanted gems and skips buttons with no binder yet.
    /// </summary>
    private void UpdateEnchantButton()
    {
        foreach (var enchantButton in m_enchantButtons)
        {
            if (null == enchantButton.DataBinder)
            {
                continue;
            }

            var gemData = enchantButton.DataBinder.Get<GemData>("Self");

            enchantButton.IsActive = !gemData.IsEnchanted;
        }
    }
    #endregion
}
