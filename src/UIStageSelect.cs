/*
 * Drives stage selection for the stage group in GlobalData.SelectedStageGroup. The difficulty
 * buttons set PlayData.SelectedStage, and the friend list stores a summonable helper in
 * PlayData.FriendData. Three boost buttons toggle bit flags in PlayData.DungeonStartingItem, and
 * the reward list shows the character and cardmon rewards of the chosen stage. Awake finds child
 * elements and wires callbacks once. OnEnableUI then binds data and restores the last difficulty,
 * and OnFocus refreshes boosts. RequestGoToDungeon checks chapter access, EP and inventory room.
 * In the inventory cases it opens a confirmation whose accept callback is OnStageStart, which
 * queues the start packet.
 */
using Shared.Data;
using Shared.Helper;
using SharedEngine.Game;
using SharedEngine.UI;
using System.Collections.Generic;
using UnityEngine;

public class UIStageSelect : SharedEngine.States.StateEventScript
{
    UIRoot m_uiRoot;

    ListBox m_friendListBox;

    Button m_normalButton;
    Button m_hardButton;
    Button m_hellButton;

    Button m_autoAcquireItem;
    Button m_increaseAtk;
    Button m_increaseDef;

    UIElement m_selectedFriendButton;

    ImageBox m_elementIcon;
    ImageBox m_recommendElementIcon;

    ListBox m_rewardItems;

    /// <summary>
    /// Reward entries are added here and shown through its SelfDataBinder in the reward list.
    /// </summary>
    DataBinderList m_rewardItemDataBinders = new DataBinderList("RewardItems");

    /// <summary>
    /// Each boost button gets its own binder. The table property's entries are copied into it, then
    /// its PriceNumber is pointed at the matching price value below.
    /// </summary>
    DataBinder m_autoRootingDataBinder = new DataBinder();
    CryptoInt m_autoRootingPrice = new CryptoInt(0);

    DataBinder m_autoIncreaseAtkDataBinder = new DataBinder();
    CryptoInt m_autoIncreaseAtkPrice = new CryptoInt(0);

    DataBinder m_autoIncreaseDefDataBinder = new DataBinder();
    CryptoInt m_autoIncreaseDefPrice = new CryptoInt(0);

	public void Awake()
	{
        m_uiRoot = GetComponent<UIRoot>();

        m_elementIcon = m_uiRoot.FindChild<ImageBox>("ElementIcon");
        m_recommendElementIcon = m_uiRoot.FindChild<ImageBox>("RecommendElementIcon");

        m_friendListBox = m_uiRoot.FindChild<ListBox>("Friends");

        m_rewardItems = m_uiRoot.FindChild<ListBox>("RewardItems");
        // Tapping a reward opens its info frame through OnSelectedRewardItem.
        m_rewardItems.SelectedCallback = OnSelectedRewardItem;

        m_normalButton = m_uiRoot.FindChild<Button>("Normal");
        m_hardButton = m_uiRoot.FindChild<Button>("Hard");
        m_hellButton = m_uiRoot.FindChild<Button>("Hell");

        // All three difficulty buttons share one handler, which reads the stage from the binder
        // passed in; OnEnableUI attaches those binders.
        m_normalButton.ButtonCallback = OnSelectedStage;
        m_hardButton.ButtonCallback = OnSelectedStage;
        m_hellButton.ButtonCallback = OnSelectedStage;

        m_autoAcquireItem = m_uiRoot.FindChild<Button>("ItemBuy01");
        m_increaseAtk = m_uiRoot.FindChild<Button>("ItemBuy02");
        m_increaseDef = m_uiRoot.FindChild<Button>("ItemBuy03");

        // All three boost buttons share one handler, which tells them apart by the
        // StartingItemProperty in each button's binder, attached in UpdateStartingItem.
        m_autoAcquireItem.ButtonCallback = OnSelectItem;
        m_increaseAtk.ButtonCallback = OnSelectItem;
        m_increaseDef.ButtonCallback = OnSelectItem;
	}

    public override void OnEnableUI()
    {
        // The root binds to the selected stage group, so this screen expects
        // GlobalData.SelectedStageGroup to be set before it opens.
        m_uiRoot.DataBinder = GlobalData.SelectedStageGroup.DataBinder;

        // Any helper chosen earlier is dropped each time the screen opens.
        PlayData.FriendData = null;
        DataSources<FriendData> friendSources = new DataSources<FriendData>("Friends");
        SingleTon<UserData>.Instance.Friend.CopyToUsingInDungeon(friendSources);
        friendSources.Sort(MRSort.FriendSummon, true);

        m_friendListBox.DataBinder = friendSources.DataBinder;
        m_friendListBox.SelectedCallback = OnSelectedFriend;

        // Friends who cannot be summoned are greyed out and set to Disable; the others are
        // restored to Idle and white. Children without a binder are skipped.
        foreach(var item in m_friendListBox.Children)
        {
            if (null == item.DataBinder) continue;
            FriendData friendData = item.DataBinder.Get<FriendData>("Self");
            if (null != friendData)
            {
                if (!friendData.IsAbleToSummon)
                {
                    item.SetTransition("Disable");
                    ImageBox portraitIcon = item.FindChild<ImageBox>("Portrait");
                    portraitIcon.SetColor(Color.gray);
                }
                else
                {
                    item.SetTransition("Idle");
                    ImageBox portraitIcon = item.FindChild<ImageBox>("Portrait");
                    portraitIcon.SetColor(Color.white);
                }
            }

        }

        Stage normalStage = GlobalData.SelectedStageGroup.FindStage(MR.Difficulty.Normal);
        Stage hardStage = GlobalData.SelectedStageGroup.FindStage(MR.Difficulty.Hard);
        Stage hellStage = GlobalData.SelectedStageGroup.FindStage(MR.Difficulty.Hell);

        m_normalButton.DataBinder = normalStage.DataBinder;
        m_hardButton.DataBinder = hardStage.DataBinder;
        m_hellButton.DataBinder = hellStage.DataBinder;

        // All buttons go to Idle first, so SelectDifficulty leaves exactly one marked Selected.
        m_normalButton.SetTransition("Idle");
        m_hardButton.SetTransition("Idle");
        m_hellButton.SetTransition("Idle");

        // Restores the last difficulty, falling back to the highest open lower one. For example,
        // last Hell with Hell closed and Hard open gives Hard. Normal is chosen without an IsOpen
        // check. Any other value selects nothing and keeps the previous PlayData.SelectedStage.
        switch(PlayData.LastStageDifficulty)
        {
            case MR.Difficulty.Normal:
                SelectDifficulty(PlayData.LastStageDifficulty);
                break;
            case MR.Difficulty.Hard:
                SelectDifficulty(hardStage.IsOpen ? MR.Difficulty.Hard : MR.Difficulty.Normal);
                break;
            case MR.Difficulty.Hell:
                {
                    if (hellStage.IsOpen)
                        SelectDifficulty(MR.Difficulty.Hell);
                    else
                        SelectDifficulty(hardStage.IsOpen ? MR.Difficulty.Hard : MR.Difficulty.Normal);
                }
                break;
        }

        // The icons start from the restored stage; they change again when a difficulty button is
        // pressed.
        m_elementIcon.ChangeImage(PlayData.SelectedStage.ElementIcon);
        m_recommendElementIcon.ChangeImage(PlayData.SelectedStage.RecommendElementIcon);

        // The list is bound before UpdateRewardItems fills the binder list.
        m_rewardItems.DataBinder = m_rewardItemDataBinders.SelfDataBinder;
        UpdateRewardItems();

        // Re-validates the boost flags and refreshes their prices for this visit.
        UpdateStartingItem();
    }

    public override void OnDisableUI()
    {
        // Only the highlight reference is forgotten; PlayData.FriendData stays set until the next
        // OnEnableUI clears it.
        m_selectedFriendButton = null;
    }

    public override void OnFocus()
    {
        // On regaining focus, the deck index, icon colours and boost buttons are refreshed.
        LocalSaveData.EnsureSelectedDeckIndex();

        CardmonTable.UpdateIconColor(ItemDataMode.ItemAlbum);
        CharacterTable.UpdateIconColor(ItemDataMode.ItemAlbum);

        UpdateStartingItem();
    }

    public override void OnLostFocus()
    {
    }

    public void CloseSelf()
    {
        // Closes the layer registered under this GameObject's name.
        UIManager.Instance.Close(name);
    }

    /// <summary>
    /// Checks run in order: chapter access, then at least one EP, then inventory room for the
    /// stage's largest reward count. Only the last two can lead on to OnStageStart.
    /// </summary>
    public void RequestGoToDungeon()
    {
        // When the chapter is not allowed, an OK box wired to MRUtil.RequestJoin is shown and
        // nothing else runs.
        if (GuestLeadMode.Allow != MRSettingTable.IsAllowChapter(GlobalData.SelectedStageGroup.ChapterID))
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 340, 0, MRUtil.RequestJoin, null);
            return;
        }

        int slotNumber = 0;
        // The stage's largest reward count is the room each item type must have.
        int refillvalue = MRUtil.GetStageMaxRewardCount(PlayData.SelectedStage.Difficulty);

        // When EP is short, the slotNumber filled by this check is passed to the message box.
        if (!UserData.IsEnoughItem(MR.ItemType.EP, 1, out slotNumber))
        {
            // With no EP the dialog offers the item shop instead of starting the stage.
            UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, slotNumber, 21, 14, (UIElement uiElement, DataBinder dataBInder) =>
            {
                UIManager.Instance.Open("ItemShopFrame");
            }, null);
        }
        else if (!UserData.IsValidItemCount(MR.ItemType.Character, refillvalue, out slotNumber)
            || !UserData.IsValidItemCount(MR.ItemType.Cardmon, refillvalue, out slotNumber)
            || !UserData.IsValidItemCount(MR.ItemType.Gem, refillvalue, out slotNumber))
        {
            UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 380, 21, 14, OnStageStart, null);
        }
        else
        {
            UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 382, 21, 14, OnStageStart, null);
        }
    }

    public void OpenDeckSetting()
    {
        UIManager.Instance.Open("DeckSettingFrame");
    }

    public void GoToVillage()
    {
        // UILoading.GoToNextScene reads this transition; NextSceneName is left as it is.
        UILoading.NextTransition = "Village";
        UIManager.Instance.OpenLoadingFrame();
    }

    private void OnSelectedFriend(UIElement selectedItem)
    {
        // Tapping the highlighted friend again clears the choice.
        if (m_selectedFriendButton == selectedItem)
        {
            PlayData.FriendData = null;
            m_selectedFriendButton.SetTransition("Idle");
            m_selectedFriendButton = null;
            return;
        }

        // The old highlight is reset before the new friend is checked; if that check fails it is
        // restored below.
        if (null != m_selectedFriendButton)
        {
            m_selectedFriendButton.SetTransition("Idle");
        }

        FriendData friendData = selectedItem.DataBinder.Get<FriendData>("Self");

        if (friendData.IsAbleToSummon)
        {
            m_selectedFriendButton = selectedItem;
            selectedItem.SetTransition("Selected");

            PlayData.FriendData = friendData;
        }
        else
        {
            // An unavailable friend shows its last-use time. The previous choice stays highlighted
            // and stays in PlayData.FriendData.
            UIManager.Instance.OpenInstantMessageBox(friendData.LastUseTimeString);

            if (null != m_selectedFriendButton)
            {
                m_selectedFriendButton.SetTransition("Selected");
            }
        }
    }

    private void OnSelectItem(UIElement button, DataBinder dataBinder = null)
    {
        StartingItemProperty selectedItem = button.DataBinder.Get<StartingItemProperty>("Self");

        // A negative total for the current flags stops the toggle, leaving both the button and the
        // flags as they are.
        int totalCost = MRUtil.StartingItemTotalPrice(PlayData.DungeonStartingItem);
        if (0 > totalCost)
        {
            return;
        }

        // The button's own state decides the direction: Idle means add, anything else means
        // remove.
        if ("Idle" == button.StateManager.CurrentState.name)
        {
            // The gold check covers the boosts already chosen plus the new one. For example, 30
            // already chosen and a 20 boost needs 50 gold.
            if (!MRUtil.IsEnoughItem(MR.ItemType.Gold, totalCost + selectedItem.Price))
            {
                return;
            }

            button.SetTransition("Selected");
            // The item's name value is used as a bit, so OR sets that flag alone.
            PlayData.DungeonStartingItem |= (int)selectedItem.name;
        }
        else
        {
            button.SetTransition("Idle");
            // The flag is tested first, so the XOR can only clear it; for example flags 0b011
            // minus 0b010 give 0b001.
            if ((PlayData.DungeonStartingItem & (int)selectedItem.name) != 0)
            {
                PlayData.DungeonStartingItem ^= (int)selectedItem.name;
            }
        }
    }

    private void OnSelectedStage(UIElement button, DataBinder dataBinder = null)
    {
        // The stage comes from the binder argument, not from the button. A closed stage shows
        // message 368 and keeps the current selection.
        Stage stage = dataBinder.Get<Stage>("Self");
        if (!stage.IsOpen)
        {
            UIManager.Instance.OpenInstantMessageBox(368);
            return;
        }

        PlayData.SelectedStage = stage;

        // All buttons go back to Idle, then only the pressed one is marked Selected.
        m_normalButton.SetTransition("Idle");
        m_hardButton.SetTransition("Idle");
        m_hellButton.SetTransition("Idle");

        button.SetTransition("Selected");

        // Icons and rewards follow the newly chosen stage.
        m_elementIcon.ChangeImage(stage.ElementIcon);
        m_recommendElementIcon.ChangeImage(stage.RecommendElementIcon);

        UpdateRewardItems();
    }

    private void OnStageStart(UIElement button, DataBinder dataBinder = null)
    {
        PKT_MR_CS_STAGE_START startStage = new PKT_MR_CS_STAGE_START();
        // The deck index is narrowed to a byte and the stage ID to a short for the packet.
        startStage.deckIndex = (byte)LocalSaveData.Instance.selectedDeckIndex;
        startStage.stageID = (short)PlayData.SelectedStage.ID;
        startStage.m_startingItemCost = MRUtil.GetStartingItemCost(PlayData.DungeonStartingItem);

        // The nickname is sent only when a helper friend is chosen.
        if (null != PlayData.FriendData)
        {
            startStage.friendNickName = PlayData.FriendData.Nickname;
        }

        // The packet is only queued here; this class does not handle the reply.
        MRNetwork.GameServer.Enqueue(startStage);
    }

    private void UpdateRewardItems()
    {
        // The list is emptied with Clear(true), then entries are added with AddData(false) and
        // announced by one Notify at the end.
        m_rewardItemDataBinders.Clear(true);

        // GetProperties builds a new list, so the RemoveAll below does not change RewardTable.
        List<RewardProperty> rewardProperties = RewardTable.GetProperties(PlayData.SelectedStage.Property.rewardType);
        if (null == rewardProperties)
        {
            return;
        }

        // Only Character and Cardmon rewards remain for display.
        rewardProperties.RemoveAll((RewardProperty rhs) => {
            return MR.ItemType.Character != rhs.itemType && MR.ItemType.Cardmon != rhs.itemType;
        });

        foreach (RewardProperty rewardProperty in rewardProperties)
        {
            if (MR.ItemType.Character == rewardProperty.itemType)
            {
                CharacterProperty cp = CharacterTable.GetProperty(rewardProperty.itemID);
                m_rewardItemDataBinders.AddData(cp.DataBinder, false);
            }
            else if (MR.ItemType.Cardmon == rewardProperty.itemType)
            {
                CardmonProperty cp = CardmonTable.GetProperty(rewardProperty.itemID);
                m_rewardItemDataBinders.AddData(cp.DataBinder, false);
            }
        }

        m_rewardItemDataBinders.Notify();
    }

    private void OnSelectedRewardItem(UIElement selectedUI)
    {
        ActorData actorData = null;

        // The kind of delegator behind "Self" decides which property type to read.
        if (selectedUI.DataBinder.Get("Self") is DataDelegator<CharacterProperty>)
        {
            CharacterProperty prop = selectedUI.DataBinder.Get<CharacterProperty>("Self");
            // A fresh data object is built from the reward's property id and handed over through
            // GlobalData.SelectedActorData for the info frame.
            actorData = new CharacterData(prop.id, 1, 0, 0, -1, null);
        }
        else if (selectedUI.DataBinder.Get("Self") is DataDelegator<CardmonProperty>)
        {
            CardmonProperty prop = selectedUI.DataBinder.Get<CardmonProperty>("Self");
            actorData = new CardmonData(prop.id, 1, 0, 0, -1, false, null);
        }

        // Entries of any other kind open nothing.
        if (null == actorData)
        {
            return;
        }

        GlobalData.SelectedActorData = actorData;
        UIManager.Instance.Open("CollectionItemInfoFrame");
    }

    /// <summary>
    /// Only the button state and PlayData.SelectedStage change here. The icons and rewards are
    /// updated by the caller, as OnEnableUI does after the switch.
    /// </summary>
    private void SelectDifficulty(MR.Difficulty difficulty)
    {
        Stage normalStage = GlobalData.SelectedStageGroup.FindStage(MR.Difficulty.Normal);
        Stage hardStage = GlobalData.SelectedStageGroup.FindStage(MR.Difficulty.Hard);
        Stage hellStage = GlobalData.SelectedStageGroup.FindStage(MR.Difficulty.Hell);

        switch(difficulty)
        {
            // A difficulty without a case changes nothing.
            default:
                return;

            case MR.Difficulty.Normal:
                m_normalButton.SetTransition("Selected");
                PlayData.SelectedStage = normalStage;
                break;

            case MR.Difficulty.Hard:
                m_hardButton.SetTransition("Selected");
                PlayData.SelectedStage = hardStage;
                break;

            case MR.Difficulty.Hell:
                m_hellButton.SetTransition("Selected");
                PlayData.SelectedStage = hellStage;
                break;
        }
    }

    private void UpdateStartingItem()
    {
        // When the button check reports the current flags as invalid, every boost is cleared.
        bool isValid = MRUtil.UpdateStartingItemBtns(m_increaseAtk, m_increaseDef, m_autoAcquireItem, PlayData.DungeonStartingItem);
        if (!isValid)
        {
            PlayData.DungeonStartingItem = 0;
        }

        StartingItemProperty autoRootingProp = StartingItemTable.GetProperty(StartingItem.AutoAcquireItem);
        StartingItemProperty autoIncreaseAtkProp = StartingItemTable.GetProperty(StartingItem.IncreaseAtk);
        StartingItemProperty autoIncreaseDefProp = StartingItemTable.GetProperty(StartingItem.IncreaseDef);

        m_autoRootingDataBinder.Copy(autoRootingProp.DataBinder);
        m_autoRootingDataBinder.SetDelegator<int>("PriceNumber", m_autoRootingPrice.Delegator);
        m_autoIncreaseAtkDataBinder.Copy(autoIncreaseAtkProp.DataBinder);
        m_autoIncreaseAtkDataBinder.SetDelegator<int>("PriceNumber", m_autoIncreaseAtkPrice.Delegator);
        m_autoIncreaseDefDataBinder.Copy(autoIncreaseDefProp.DataBinder);
        m_autoIncreaseDefDataBinder.SetDelegator<int>("PriceNumber", m_autoIncreaseDefPrice.Delegator);

        // Prices are zero when the matching VIP benefit applies; they are written after the
        // binders point PriceNumber at these values.
        m_autoRootingPrice.Data = SingleTon<VIPDatas>.Instance.IsAutoRooting() ? 0 : autoRootingProp.Price;
        m_autoIncreaseAtkPrice.Data = SingleTon<VIPDatas>.Instance.IsFreeAttackUp() ? 0 : autoIncreaseAtkProp.Price;
        m_autoIncreaseDefPrice.Data = SingleTon<VIPDatas>.Instance.IsFreeDefenseUp() ? 0 : autoIncreaseDefProp.Price;

        // The binders are attached to the buttons last, once their prices have been set.
        m_autoAcquireItem.DataBinder = m_autoRootingDataBinder;
        m_increaseAtk.DataBinder = m_autoIncreaseAtkDataBinder;
        m_increaseDef.DataBinder = m_autoIncreaseDefDataBinder;
    }

}
