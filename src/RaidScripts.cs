/*
 * Drives the raid screens. UIRaidInfo, for the raid in GlobalData.SelectedRaidData, requests fresh
 * raid info on enable. On a failure it closes, removes the raid and shows a message; on success it
 * binds user and raid data, shows the boss model and sets up two starting-item buttons whose
 * choices are bit flags in PlayData.RaidStartingItem, priced with VIP discounts. Attacking needs
 * one RP and an unexpired raid, and sends a battle-start packet after a yes/no prompt. UIRaidHUD
 * runs during the fight: it holds touch and AI for two seconds, pauses on Escape or app resume,
 * and shows chat and statistics panels per Config.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Shared.UnityDebug;
using SharedEngine.States;
using SharedEngine.UI;
using SharedEngine.Game;
using SharedEngine.Command;
using SharedEngine.Timer;
using Shared.Data;
using Shared.Helper;
using ButtonCallback = SharedEngine.UI.ButtonCallback;

public class UIRaidInfo : StateEventScript
{
    UIRoot  m_uiRoot;
    ImageBox m_monsterImage;
    RenderActor m_renderActor;
	Button m_increaseAtk;
	Button m_increaseDef;
    ListBox m_recordList;

    /// <summary>
    /// Per-button binders are kept for the window's life and refilled by UpdateStartingItemBtns
    /// rather than recreated.
    /// </summary>
    DataBinder m_increaseAtkDataBinder = new DataBinder();
    DataBinder m_increaseDefDataBinder = new DataBinder();

    DataSource<int> m_increaseAtkPrice = new DataSource<int>(0);
    DataSource<int> m_increaseDefPrice = new DataSource<int>(0);


    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_monsterImage = m_uiRoot.FindChild<ImageBox>("MonsterImage");
        m_recordList = m_uiRoot.FindChild<ListBox>("RecordList");
		m_increaseAtk = m_uiRoot.FindChild<Button>("ItemBuy01");
		m_increaseDef = m_uiRoot.FindChild<Button>("ItemBuy02");
		// Both buttons share one handler; OnSelectItem tells them apart by the property in each
		// button's binder, which UpdateStartingItemBtns supplies.
		m_increaseAtk.ButtonCallback = OnSelectItem;
		m_increaseDef.ButtonCallback = OnSelectItem;
    }

    public override void OnEnableUI()
    {
        // RecordList may be absent from the layout; then the records are not bound.
        if(null != m_recordList)
        {
            m_recordList.DataBinder = GlobalData.SelectedRaidData.RecordDataBinder;
        }

        PKT_MR_CS_WORLD_RAID_INFO pkt = new PKT_MR_CS_WORLD_RAID_INFO();
        pkt.bossUID = GlobalData.SelectedRaidData.UID;
        // The RP update goes in the same call as the info request, and the callback reads the
        // outcome from MRResult rather than from an argument.
        MRNetwork.GameServer.Enqueue(
            new PKT_MR_CS_UPDATE_RP(),
            pkt,
            () =>
            {
                // On any failure the window closes and the raid is dropped from RaidDatas; the
                // four listed results each show their own message, any other closes silently.
                if(MR.WorldRaidInfoResult.Success != MRResult.WorldRaidInfoResult)
                {
                    CloseSelf();

                    RaidDatas.Instance.RemoveData(GlobalData.SelectedRaidData.UID);
                    switch(MRResult.WorldRaidInfoResult)
                    {
                    case MR.WorldRaidInfoResult.NotExistsBoss:
                        UIManager.Instance.OpenMessageBoxOK(
                            "MessageBoxOK_01"               // UIName
                            , 0                             // SortOrder
                            , 724                           // MessageTextID
                            , 21                            // ButtonTextID
                            , null);                        // ButtonCallback
                        break;
                    case MR.WorldRaidInfoResult.DeadBoss:
                        UIManager.Instance.OpenMessageBoxOK(
                            "MessageBoxOK_01"               // UIName
                            , 0                             // SortOrder
                            , 464                           // MessageTextID
                            , 21                            // ButtonTextID
                            , null);                        // ButtonCallback
                        break;
                    case MR.WorldRaidInfoResult.ExpiredBoss:
                        UIManager.Instance.OpenMessageBoxOK(
                            "MessageBoxOK_01"               // UIName
                            , 0                             // SortOrder
                            , 463                           // MessageTextID
                            , 21                            // ButtonTextID
                            , null);                        // ButtonCallback
                        break;
                    case MR.WorldRaidInfoResult.FailedToImportTableInfo:
                        UIManager.Instance.OpenMessageBoxOK(
                            "MessageBoxOK_01"               // UIName
                            , 0                             // SortOrder
                            , 406                           // MessageTextID
                            , 21                            // ButtonTextID
                            , null);                        // ButtonCallback
                        break;
                    default:
                        break;
                    }
                    return;
                }

                // A fresh binder takes copies of both the user's and the raid's bindings, so the
                // layout reaches either through one root binder.
                DataBinder uiDataBinder = new DataBinder();
                uiDataBinder.Copy(UserData.Instance.DataBinder);
                uiDataBinder.Copy(GlobalData.SelectedRaidData.DataBinder);
                m_uiRoot.DataBinder = uiDataBinder;

                MonsterProperty monsterProperty = MonsterTable.GetProperty(GlobalData.SelectedRaidData.MonsterID);
                // The actor is kept so OnDisableUI and OnFocus can hide and show it again.
                m_renderActor = RenderActorManager.Instance.GetRenderedActor(monsterProperty);
                m_renderActor.SetVisible(true);
                m_monsterImage.ChangeImage(m_renderActor.image);
                // Buttons are set up here only after a successful response.
                UpdateStartingItemBtns();
            });
    }

    public override void OnDisableUI()
    {
        if (m_renderActor != null)
        {
            m_renderActor.SetVisible(false);
        }
    }

    public override void OnFocus()
    {
        if (m_renderActor != null)
        {
            m_renderActor.SetVisible(true);
        }
        // Focus returning, for example after DeckSettingFrame closes, resyncs the deck and
        // rebuilds the starting-item buttons.
        Deck.Sync(true);
        UpdateStartingItemBtns();
    }

    public override void OnLostFocus()
    {
    }

    /// <summary>
    /// Countdown that limits RP time updates to one every half second; starting at 0 makes the
    /// first frame update at once, and at 60 frames per second the next comes about 30 frames
    /// later.
    /// </summary>
    float m_deltaTime = 0f;
    public void Update()
    {
        m_deltaTime -= Time.deltaTime;
        if (0 >= m_deltaTime)
        {
            m_deltaTime = 0.5f;
            UserData.Instance.UpdateRPTime();
        }
    }

    public void CloseSelf()
    {
        SharedEngine.UI.UIManager.Instance.Close(m_uiRoot.name);

        // CloseSelf also runs on failed info requests, so the resume outside Village happens in
        // that case too.
        if (SharedEngine.Game.GameStateManager.Instance.CurrentState.name != "Village")
        {
            DungeonRewardNext.Resume();
        }
    }

    public void OnOpenDeckSetting()
    {
        UIManager.Instance.Open(
            "DeckSettingFrame",           // UIName
            null,                       // DataBinder
            true);                      // isPooling
    }

    public void OnOpenReward()
    {
        UIRoot uiRoot = UIManager.Instance.Open(
            "RaidRewardFrame",              // UIName
            GlobalData.SelectedRaidData.RewardDataBinder, // DataBinder
            true);                          // isPooling

        var closeButton = uiRoot.FindChild<Button>("CloseButton");
        // The frame is pooled, so the callback is set again on each open; assignment replaces the
        // previous one instead of adding to it.
        closeButton.ButtonCallback = (UIElement uiElement, DataBinder dataBinder) =>
        {
            UIManager.Instance.Close("RaidRewardFrame");
        };
    }

    public void OnAttack()
    {
        // At least one RP is required; without it the call returns with no message here.
        if (false == MRUtil.IsEnoughItem(MR.ItemType.RP, 1))
        {
            return;
        }

        if (GlobalData.SelectedRaidData.IsExpireTime)
        {
            UIManager.Instance.OpenMessageBoxOK(
                "MessageBoxOK_01"               // UIName
                , 0                             // SortOrder
                , 477                           // MessageTextID
                , 21                            // ButtonTextID
                , null);                        // ButtonCallback
            return;
        }

        // OnRequestBattleStart runs only if the player confirms.
        UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 462, 21, 14, OnRequestBattleStart);
    }

    /// <summary>
    /// Static and driven by globals: the boss comes from GlobalData.SelectedRaidData and the cost
    /// from the flags in PlayData.RaidStartingItem at the moment of confirmation.
    /// </summary>
    static private void OnRequestBattleStart(UIElement okButton, DataBinder okButtonDataBinder)
    {
        PKT_MR_CS_WORLD_RAID_BATTLE_START raidBattleStart = new PKT_MR_CS_WORLD_RAID_BATTLE_START();
        raidBattleStart.bossUID = GlobalData.SelectedRaidData.UID;
        raidBattleStart.m_startingItemCost = MRUtil.GetStartingItemCost(PlayData.RaidStartingItem);
        MRNetwork.GameServer.Enqueue(raidBattleStart);
    }

    private void OnSelectItem(UIElement button, DataBinder dataBinder = null)
    {
        // The button's binder is the copy built in UpdateStartingItemBtns, which carries the
        // item's property under Self.
        StartingItemProperty property = button.DataBinder.Get<StartingItemProperty>("Self");

        // Price of boosts already chosen; a negative total stops the handler without touching any
        // button.
        int nTotalPrice = MRUtil.StartingItemTotalPrice(PlayData.RaidStartingItem);
        
        if(0 > nTotalPrice)
        {
            return;
        }

        // The button's own state decides whether this click selects or deselects, and the flag
        // mask is changed to match.
        if("Idle" == button.StateManager.CurrentState.name)
        {
			// The gold check covers the boosts already chosen plus this one, so a second boost
			// is refused if both cannot be paid together.
			if (false == MRUtil.IsEnoughItem(MR.ItemType.Gold, nTotalPrice + property.Price))
			{
				// 보유 Item 부족
                return;
			}

            button.SetTransition("Selected");
            // Each item name is its own bit: with attack set (say 1) and defense chosen (say 2)
            // the mask becomes 3.
            PlayData.RaidStartingItem |= (int)property.name; 
        }
        else
        {
            button.SetTransition("Idle");

            // XOR clears the bit only because it is known to be set here; without the check,
            // deselecting an unset item would turn its bit on.
            if(0 != (PlayData.RaidStartingItem & (int)property.name))
            {
                PlayData.RaidStartingItem ^= (int)property.name; 
            }
        }
    }

	private void UpdateStartingItemBtns()
	{
        // Button states follow the current mask; when that fails the mask is cleared, so the
        // battle start is costed with no boosts.
        bool isSuccessRegister = MRUtil.UpdateStartingItemBtns(
		            m_increaseAtk,
		            m_increaseDef,
			        null,
		            PlayData.RaidStartingItem);

        bool isFreeBattleItem = VIPDatas.Instance.IsFreeRaidBattleItem();
		if (!isSuccessRegister)
		{
			PlayData.RaidStartingItem = 0;
		}

        // A free battle item clears the mask and locks both buttons as selected, so OnSelectItem
        // cannot change them.
        if (isFreeBattleItem)
        {
			PlayData.RaidStartingItem = 0;
            m_increaseAtk.SetTransition("Selected");
            m_increaseAtk.IsTouchable = false;
            m_increaseDef.SetTransition("Selected");
            m_increaseDef.IsTouchable = false;
        }

		StartingItemProperty prop = StartingItemTable.GetProperty(StartingItem.IncreaseAtk);
		StartingItemProperty prop2 = StartingItemTable.GetProperty(StartingItem.IncreaseDef);

		
		// Copying the table binder gives each button its Self property; PriceNumber is then
		// rebound to a local source so the shown price can differ from the table price.
		m_increaseAtkDataBinder.Copy(prop.DataBinder);
		m_increaseAtkDataBinder.SetDelegator<int>("PriceNumber", m_increaseAtkPrice.Delegator);
		
		m_increaseDefDataBinder.Copy(prop2.DataBinder);
		m_increaseDefDataBinder.SetDelegator<int>("PriceNumber", m_increaseDefPrice.Delegator);

		// A per-item VIP free sets one price to 0, and a free battle item then sets both; a
		// 500-gold attack boost shows 500, or 0 under either free flag.
		m_increaseAtkPrice.Data = VIPDatas.Instance.IsFreeAttackUp()  ? 0 : prop.Price;
		m_increaseDefPrice.Data = VIPDatas.Instance.IsFreeDefenseUp() ? 0 : prop2.Price;

        m_increaseAtkPrice.Data = isFreeBattleItem ? 0 : m_increaseAtkPrice.Data;
        m_increaseDefPrice.Data = isFreeBattleItem ? 0 : m_increaseDefPrice.Data;
         
        // Binders are assigned last, after both prices are final.
        m_increaseAtk.DataBinder = m_increaseAtkDataBinder;
        m_increaseDef.DataBinder = m_increaseDefDataBinder;
    }

}


public class UIRaidHUD : StateEventScript
{
    UIRoot  m_uiRoot;
    UIElement m_characterInfo;
    UIElement m_playInfo;
    UIElement m_changeStatisticsBtn;
    UIElement m_settingButton;
    UIElement m_statisticsFrame;
    /// <summary>
    /// Filled with every child named SkillBG; each is set to Touch on enable.
    /// </summary>
    List<UIElement> m_skillButtons = new List<UIElement>();

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_characterInfo = m_uiRoot.FindChild("CharacterInfo");
        m_playInfo = m_uiRoot.FindChild("PlayInfo");
        m_settingButton = m_uiRoot.FindChild("SettingButton");
        m_statisticsFrame = m_uiRoot.FindChild("StatisticsFrame");
        m_changeStatisticsBtn = m_uiRoot.FindChild("ChangeModeButton");
        m_uiRoot.FindChildren("SkillBG", ref m_skillButtons);
    }
    
    public override void OnEnableUI()
    {
        // Touch stays off until EnableTouch runs two seconds later, which also starts the team's
        // AI, giving a fixed lead-in before control.
        m_uiRoot.IsTouchable = false;
        CoroutineManager.Instance.Register(EnableTouch(), TimerType.Unity, true);

        m_skillButtons.ForEach(rhs => { rhs.SetTransition("Touch"); });

        UpdateDamageEffectUI();
        UpdateStatisticsFrame();
        if (Config.IsShowChatting)
        {
            SharedEngine.UI.UIManager.Instance.Open("BattleChatFrame", null, false);
        }
    }

    public override void OnDisableUI()
    {
    }

    public override void OnFocus()
    {
        // Pause and OpenOptionFrame set the time scale to 0; focus returning to the HUD is where
        // it is set back.
        Time.timeScale = GlobalInitializer.TimeScale;

        UpdateDamageEffectUI();
        UpdateStatisticsFrame();
        // Unlike OnEnableUI, focus also closes an open chat frame when chatting is off, so an
        // option change takes effect.
        if (Config.IsShowChatting)
        {
            SharedEngine.UI.UIManager.Instance.Open("BattleChatFrame", null, false);
        }
        else if (SharedEngine.UI.UIManager.Instance.IsOpen("BattleChatFrame"))
        {
            SharedEngine.UI.UIManager.Instance.Close("BattleChatFrame");
        }
    }

    public override void OnLostFocus()
    {
    }

    public void Update()
    {
        // While the back button is blocked, Escape does nothing.
        if (false == GlobalData.IsAbleBackButton) return;

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if(SharedEngine.UI.UIManager.Instance.IsActivityIndicator)
            {
                return;
            }

            // With the HUD as the only layer, Escape opens the pause prompt; otherwise it closes
            // the topmost layer.
            if (1 == SharedEngine.UI.UIManager.Instance.LayerCount)
            {
                Pause();
            }
            else
            {
                SharedEngine.UI.UIManager.Instance.CloseLastLayer();
            }
        }
    }

    public void Pause()
    {
        if (false == GlobalData.IsAbleBackButton) return;

        // The game stays frozen while the prompt is up; cancel passes null, and OnFocus restores
        // the scale.
        Time.timeScale = 0;
        SharedEngine.UI.UIManager.Instance.OpenMessageBoxYesNo(
            "MessageBoxYesNo"                                   // UIName
            , 0                                                 // SortOrder
            , 148                                               // MessageTextID
            , 21                                                // ButtonTextID
            , 14                                                // ButtonTextID
            , (SharedEngine.UI.UIElement button, Shared.Data.DataBinder dataBinder) =>      // OKCallback
            {
                    // Leaving the raid turns off the server keep-alive unless Raid.s_isKeepAlive
                    // is set.
                    if (false == Raid.s_isKeepAlive)
                    {
                        MRNetwork.GameServer.IsKeepAlive = false;
                    }

                    // The raid component is disabled before the loading frame opens toward
                    // Village, and GlobalData.Raid is cleared last.
                    GlobalData.Raid.enabled = false;
                    UILoading.NextTransition = "Village";
                    SharedEngine.UI.UIManager.Instance.OpenLoadingFrame();
                    GlobalData.Raid = null;
            },
            null);                                              // CancelCallback
    }

    IEnumerator<CoroutinePhase> EnableTouch()
    {
        yield return Suspend.Do(2.0f);
        m_uiRoot.IsTouchable = true;

        // Characters only get AI enabled; cardmons also drop their target and get an AI state
        // chosen by battle type, tanker or otherwise.
        PlayData.MyTeam.Characters.ForEach(rhs => { rhs.AIStateManager.enabled = true; });
        foreach (var cardmon in PlayData.MyTeam.Cardmons)
        {
            cardmon.TargetCharacter = null;
            cardmon.AIStateManager.enabled = true;
            if (cardmon.BattleType == MR.BattleType.Tanker)
            {
                cardmon.ActionStateManager.SetAIStateManager("ai_cardmon_pvp_tanker");
            }
            else
            {
                cardmon.ActionStateManager.SetAIStateManager("ai_cardmon_pvp");
            }
        }
    }

    public void OnApplicationPause(bool isPause)
    {
        // Only resuming matters: returning to the app pauses the raid, unless another layer or the
        // activity indicator is up.
        if (isPause) return;

        if (1 == SharedEngine.UI.UIManager.Instance.LayerCount && !SharedEngine.UI.UIManager.Instance.IsActivityIndicator)
        {
            Pause();
        }
    }

    public void OpenOptionFrame()
    {
        SharedEngine.UI.UIManager.Instance.Open("OptionFrame", null, true);
        // Set after the frame opens; OnFocus sets it back when the HUD regains focus.
        Time.timeScale = 0;
    }

    void UpdateDamageEffectUI()
    {
    }

    void UpdateStatisticsFrame()
    {
        // The statistics frame and its mode button are shown or hidden together.
        if(Config.IsShowStatistics)
        {
            m_statisticsFrame.IsActive = true;
            m_changeStatisticsBtn.IsActive = true;
        }
        else
        {
            m_statisticsFrame.IsActive = false;
            m_changeStatisticsBtn.IsActive = false;
        }
    }

    public void ChangeStatistics()
    {
        if (null == PlayData.MyTeam) return;
        // Toggles between Damage and Heal; any other value is left as is but still saved and
        // applied.
        switch (LocalSaveData.Instance.statisticsType)
        {
        case StatisticsType.Damage:
            LocalSaveData.Instance.statisticsType = StatisticsType.Heal;
            break;
        case StatisticsType.Heal:
            LocalSaveData.Instance.statisticsType = StatisticsType.Damage;
            break;
        }

        // The choice is saved locally before the team switches its shown statistics.
        LocalSaveData.Save();
        PlayData.MyTeam.ChangeStatistics(LocalSaveData.Instance.statisticsType);
    }
}
