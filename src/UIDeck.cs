/*
 * Drives the deck editing screen, which has three deck tabs, character and cardmon slots, element
 * counts, passive icons and item-set bonus buttons. Awake finds the tabs and buttons by name and
 * wires their callbacks. Opening the screen restores the saved tab. Each focus re-shows the deck's
 * actors, refreshes the displays and saves the deck. The deck index kept in LocalSaveData decides
 * which deck the counts, passives and item sets show. GetSelectedTabIndex reads the highlighted
 * tab instead, and SaveDeck reconciles the two. Touching a slot stores it in GlobalData and opens
 * either the inventory picker or the slot info frame.
 */
using System.Collections.Generic;
using MR;
using Shared.Data;
using Shared.Helper;
using SharedEngine.Tables;
using SharedEngine.UI;
using UnityEngine;
using Canvas = SharedEngine.UI.Canvas;

public class UIDeck : SharedEngine.States.StateEventScript
{
    /// <summary>
    /// Deck tabs found by name in Awake. OnEnableUI indexes this list with the saved deck index, so
    /// that index must be a valid position here. GetSelectedTabIndex scans it for the tab in the
    /// Selected state.
    /// </summary>
    private List<Tab> m_deckTab = new List<Tab>();

    /// <summary>
    /// Slots per deck for both passive icons and item-set buttons. Deck d owns button numbers 3d+1
    /// to 3d+3, so deck index 2 uses Passive07 to Passive09 and ItemSet07 to ItemSet09.
    /// </summary>
    private const int MaxItemSetUICount = 3;

    private TextBox m_selectedTabTextBox;

    private UIRoot m_uiRoot;

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();

        m_uiRoot.FindChildren("Deck", ref m_deckTab);
        // Each tab reports selection through OnSelectedTab, which updates the saved deck index and
        // redraws the counts, passives and item sets.
        m_deckTab.ForEach(rhs => { rhs.SelectedTabCallback = OnSelectedTab; });

        var charSlotButtons = new List<Button>();
        m_uiRoot.FindChildren("Slot", ref charSlotButtons);
        charSlotButtons.ForEach(rhs => { rhs.ButtonCallback = OnTouchSlot; });

        m_fireCount = m_uiRoot.FindChild<DynamicTextBox>("ChaosCount");
        m_waterCount = m_uiRoot.FindChild<DynamicTextBox>("OrderCount");
        m_treeCount = m_uiRoot.FindChild<DynamicTextBox>("NeutralCount");

        // The same list is reused for each lookup, so it is cleared first. Otherwise the slot
        // buttons from the previous search would also get the buff description callback.
        charSlotButtons.Clear();
        m_uiRoot.FindChildren("ItemSet0", ref charSlotButtons);
        charSlotButtons.ForEach(rhs => { rhs.ButtonCallback = OnOpenBuffDesc; });

        charSlotButtons.Clear();
        m_uiRoot.FindChildren("Passive0", ref charSlotButtons);
        charSlotButtons.ForEach(rhs => { rhs.ButtonCallback = OnOpenBuffDesc; });
    }

    public override void OnEnableUI()
    {
        // Records the deck UIDs as they are on opening. OnLostFocus and SaveDeck later store the
        // current UIDs in NewDeckUIDs.
        GlobalData.OriginDeckUIDs = SingleTon<UserData>.Instance.Deck.GetDeckActorUIDs();

        // Invokes the tab at the index saved in LocalSaveData, so the last chosen deck is shown
        // again.
        m_deckTab[LocalSaveData.Instance.selectedDeckIndex].Invoke();

        var canvases = new List<Canvas>();
        m_uiRoot.FindChildren<Canvas>("DeckView", ref canvases);
        // Every DeckView canvas is given the deck's own data binder, so all of them read slot
        // contents from the same deck object.
        canvases.ForEach(rhs => { rhs.DataBinder = SingleTon<UserData>.Instance.Deck.DataBinder; });
    }

    public override void OnDisableUI()
    {
    }

    public override void OnFocus()
    {
        // Runs each time the screen regains focus. It shows the deck's actors, refreshes the
        // counts, passive icons and item sets, then saves the deck.
        var actorDatas = SingleTon<UserData>.Instance.Deck.GetActorDatas();
        SingleTon<RenderActorManager>.Instance.SetVisible(actorDatas);

        UpdateElementCount();
        UpdatePassiveIcon();
        UpdateItemSet();

        SaveDeck();
    }

    public override void OnLostFocus()
    {
        GlobalData.NewDeckUIDs = SingleTon<UserData>.Instance.Deck.GetDeckActorUIDs();

        SingleTon<RenderActorManager>.Instance.SetAllInvisible();
    }

    private void OnSelectedTab(Tab tab, string tabName)
    {
        m_selectedTabTextBox = tab.FindChild<TextBox>("TabText");

        // Tab names are matched by the digit they contain: 1 gives deck 0, 2 gives deck 1, 3 gives
        // deck 2, and any other name leaves the saved index unchanged. The checks run in this
        // order, so a name containing both 1 and 2 selects deck 0.
        if (tabName.Contains("1"))
            LocalSaveData.Instance.selectedDeckIndex = 0;
        else if (tabName.Contains("2"))
            LocalSaveData.Instance.selectedDeckIndex = 1;
        else if (tabName.Contains("3"))
            LocalSaveData.Instance.selectedDeckIndex = 2;

        UpdateElementCount();
        UpdatePassiveIcon();
        UpdateItemSet();
    }

    private void UpdateElementCount()
    {
        var selectedDeckIndex = LocalSaveData.Instance.selectedDeckIndex;

        // Counts come from the deck at the saved index, not from the highlighted tab.
        var fireCount = SingleTon<UserData>.Instance.Deck.GetElementCount(MR.Element.Fire, selectedDeckIndex);
        var waterCount = SingleTon<UserData>.Instance.Deck.GetElementCount(MR.Element.Water, selectedDeckIndex);
        var treeCount = SingleTon<UserData>.Instance.Deck.GetElementCount(MR.Element.Tree, selectedDeckIndex);

        m_fireCount.SetText(fireCount.ToString());
        m_waterCount.SetText(waterCount.ToString());
        m_treeCount.SetText(treeCount.ToString());
    }

    public void CloseUI()
    {
        UIManager.Instance.Close(name);
    }

    public void ResetDeck()
    {
        // Does nothing when every cardmon slot of the highlighted tab's deck is empty. Otherwise
        // it opens a yes/no box with message code 502 and passes OnResetCardmonDeck as its
        // callback.
        var selectedDeckIndex = GetSelectedTabIndex();
        var cardmonSlots = new List<DeckSlot>();
        cardmonSlots.AddRange(SingleTon<UserData>.Instance.Deck.GetCardmonSlots(selectedDeckIndex));
        var hasItem = cardmonSlots.Find(rhs => !rhs.IsEmpty);
        if (hasItem == null)
            return;

        const int uiMessageBoxResetCardmonCode = 502;

        UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, uiMessageBoxResetCardmonCode, 0, 0,
            OnResetCardmonDeck, null, null);
    }

    private void OnResetCardmonDeck(UIElement button, DataBinder dataBinder)
    {
        var selectedDeckIndex = GetSelectedTabIndex();
        var cardmonSlots = new List<DeckSlot>();
        cardmonSlots.AddRange(SingleTon<UserData>.Instance.Deck.GetCardmonSlots(selectedDeckIndex));
        // Setting ActorDataBinder to null empties each cardmon slot. The deck is then saved and
        // the item sets redrawn, since they depend on the deck's cardmon IDs.
        cardmonSlots.ForEach(rhs => rhs.ActorDataBinder = null);

        SaveDeck();
        UpdateItemSet();
    }

    private void OnTouchSlot(UIElement button, DataBinder dataBinder)
    {
        // Slot buttons carry their DeckSlot under the key Self. It is stored in GlobalData so the
        // frame opened next knows which slot to fill or show.
        var deckSlot = dataBinder.Get<DeckSlot>("Self");

        GlobalData.SelectedDeckSlot = deckSlot;

        var uiFramename = deckSlot.IsEmpty ? "DeckInvenFrame" : "DeckSlotInfoFrame";
        UIManager.Instance.Open(uiFramename, null, true);
    }

    private void SaveDeck()
    {
        // When the saved index differs from the highlighted tab, the tab's deck is adopted only if
        // its first character slot is filled. For example, saved 0 with tab 02 selected and deck
        // 1's first slot empty keeps 0.
        if (LocalSaveData.Instance.selectedDeckIndex != GetSelectedTabIndex())
        {
            var slots = SingleTon<UserData>.Instance.Deck.GetCharacterSlot(GetSelectedTabIndex());
            if (!slots[0].IsEmpty)
                LocalSaveData.Instance.selectedDeckIndex = GetSelectedTabIndex();
        }

        GlobalData.NewDeckUIDs = SingleTon<UserData>.Instance.Deck.GetDeckActorUIDs();

        // Passes Log.Error a check that the first entry of NewDeckUIDs is non-zero.
        Shared.UnityDebug.Log.Error(GlobalData.NewDeckUIDs[0] != 0, "캐릭터 0번 슬롯은 비워질수 없어 무언가 이상해.. 꼭 확인하기..!");

        // Outside the tutorial the deck is synced through Deck.Sync. In the tutorial there is no
        // sync, and only EnsureSelectedDeckIndex runs.
        if (!GlobalData.IsTutorial)
            Deck.Sync();
        else
            LocalSaveData.EnsureSelectedDeckIndex();
    }

    private void UpdatePassiveIcon()
    {
        var index = LocalSaveData.Instance.selectedDeckIndex;
        // Example: deck index 1 gives offset 3, so CharacterSlots 3 to 5 fill Passive04 to
        // Passive06 inside DeckView02.
        var offset = (index)*MaxItemSetUICount;

        var canvasDeckView = m_uiRoot.FindChild<Canvas>(string.Format("DeckView{0:00}", (index + 1)));
        for (var i = offset; i < offset + MaxItemSetUICount; i++)
        {
            var uiButton = canvasDeckView.FindChild<Button>(string.Format("Passive{0:00}", (i + 1)));

            // A filled slot whose character has a non-zero passiveSkill binds that buff's data and
            // skips the reset below. Empty slots and characters without a passive fall through to
            // a null binder, which OnOpenBuffDesc ignores.
            if (SingleTon<UserData>.Instance.Deck.CharacterSlots[i].IsEmpty == false)
            {
                var character = SingleTon<UserData>.Instance.Deck.CharacterSlots[i].ActorData as CharacterData;

                if (character.Property.passiveSkill != 0)
                {
                    var buffProperty = BuffTable.GetProperty(character.Property.passiveSkill);
                    buffProperty.RegisterStringParmeter();

                    uiButton.DataBinder = buffProperty.DataBinder;
                    continue;
                }
            }

            uiButton.DataBinder = null;
        }
    }

    private void UpdateItemSet()
    {
        var selectedDeckIndex = (int) LocalSaveData.Instance.selectedDeckIndex;

        var itemSetProperties = new List<ItemSetProperty>();
        var buffIDs = new List<string>();

        // Both ID lists come from the saved deck. Each actor adds its candidate item-set
        // properties, and a set yields its buff only if IsSatisfied against the whole deck.
        var characterIDs = SingleTon<UserData>.Instance.Deck.GetDeckCharacterIDs(selectedDeckIndex);
        var cardmonIDs = SingleTon<UserData>.Instance.Deck.GetDeckCardmonIDs(selectedDeckIndex);

        foreach (var characterID in characterIDs)
            ItemSetTable.GetItemSetProperties(ActorType.Character, characterID, ref itemSetProperties);

        foreach (var cardmonID in cardmonIDs)
            ItemSetTable.GetItemSetProperties(ActorType.Cardmon, cardmonID, ref itemSetProperties);

        //  ItemSet을 충족했다면 버프를 추가한다.
        foreach (var itemSet in itemSetProperties)
        {
            if (itemSet.IsSatisfied(characterIDs, cardmonIDs))
                buffIDs.Add(itemSet.buff);
        }

        var canvasDeckView = m_uiRoot.FindChild<Canvas>(string.Format("DeckView{0:00}", (selectedDeckIndex + 1)));
        //  잡아 놓은 ItemSet UI를 비우고 ItemSet을 넣어준다.
        if (buffIDs.Count == 0)
        {
            var findAll = new List<Button>();
            canvasDeckView.FindChildren<Button>("ItemSet0", ref findAll);
            findAll.ForEach(rhs => rhs.DataBinder = null);
        }
        else
        {
            // At most three buffs are shown, in the order they were found. For example, two buffs
            // on deck 0 bind ItemSet01 and ItemSet02, and the second loop clears ItemSet03.
            var count = Mathf.Min(MaxItemSetUICount, buffIDs.Count);
            int i;
            //  충족된 Buff부터 넣어준다.
            for (i = 0; i < count; i++)
            {
                var buffProperty = BuffTable.GetProperty(buffIDs[i]);

                var index = MaxItemSetUICount*selectedDeckIndex + i;
                var uiButton = canvasDeckView.FindChild<Button>(string.Format("ItemSet{0:00}", (index + 1)));
                uiButton.DataBinder = buffProperty.DataBinder;
            }

            //  그 후 비워준다.
            for (; i < MaxItemSetUICount; i++)
            {
                var index = MaxItemSetUICount*selectedDeckIndex + i;
                var uiButton = canvasDeckView.FindChild<Button>(string.Format("ItemSet{0:00}", (index + 1)));
                uiButton.DataBinder = null;
            }
        }
    }

    private void OnOpenBuffDesc(UIElement uiElement, DataBinder dataBinder)
    {
        if (dataBinder == null)
            return;

        var buffProperty = dataBinder.Get<BuffProperty>("Self");

        buffProperty.RegisterStringParmeter();

        UIManager.Instance.OpenInstantMessageBox(buffProperty.DescID);
    }

    private int GetSelectedTabIndex()
    {
        // Maps 01, 02 and 03 in the selected tab's name to 0, 1 and 2, checked in that order. Any
        // other name gives 0.
        var tab = m_deckTab.Find(rhs => rhs.StateManager.CurrentState.name == "Selected");
        const string key = "01";
        if (tab.name.Contains(key))
            return 0;

        const string key02 = "02";
        if (tab.name.Contains(key02))
            return 1;

        var key03 = "03";
        if (tab.name.Contains(key03))
            return 2;

        return 0;
    }

    /// <summary>
    /// Count labels bound in Awake to ChaosCount, OrderCount and NeutralCount. They show the fire,
    /// water and tree counts respectively.
    /// </summary>
    private DynamicTextBox m_fireCount;
    private DynamicTextBox m_waterCount;
    private DynamicTextBox m_treeCount;
}
