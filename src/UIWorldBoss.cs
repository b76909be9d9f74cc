/*
 * Drives the world boss screen. OnEnableUI resets the view, binds the labels and ranking list, and
 * asks the game server for boss info and rankings; its callback picks the Play, ComingSoon or End
 * state from the reply. Update then refreshes the matching countdown about once a second. The two
 * starting-item buttons toggle bits in PlayData.WorldBossStartingItem, which GoToWorldBoss turns
 * into a cost sent with the start request.
 */
using SharedEngine.Game;
using SharedEngine.UI;
using SharedEngine.States;
using Shared.Data;
using UnityEngine;
using Shared.Helper;

class UIWorldBoss : StateEventScript
{
    /// <summary>
    /// Seconds of accumulated frame time between countdown text refreshes.
    /// </summary>
    const float UpdateTime = 1.0f;

    /// <summary>
    /// Built once on first access; each key links a UI name to one of the DataSource fields below,
    /// so the screen reads those fields through this binder.
    /// </summary>
    public DataBinder DataBinder
    {
        get
        {
            if (null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator<int>("RankingTextNumber", m_ranking.Delegator);
                m_dataBinder.SetDelegator<int>("DamageTextNumber", m_damage.Delegator);
                m_dataBinder.SetDelegator<string>("RankingRateString", m_rankingRate.Delegator);
                m_dataBinder.SetDelegator<string>("ChallengeCountString", m_challengeCount.Delegator);
                m_dataBinder.SetDelegator<string>("TimeTextString", m_remainTime.Delegator);
                m_dataBinder.SetDelegator<string>("ComingSoonTimeString", m_comingSoonTime.Delegator);
                m_dataBinder.SetDelegator<ImageCompositor>("RecommendElementImage", m_recommendElementMark.Delegator);
                m_dataBinder.SetDelegator<ImageCompositor>("WorldBossImage", m_worldBossImageBox.Delegator);
                m_dataBinder.SetDelegator<ImageCompositor>("WorldBossNameImage", m_worldBossName.Delegator);
                m_dataBinder.SetDelegator<ImageCompositor>("RankingTextImage", m_rankingTitle.Delegator);
            }

            return m_dataBinder;
        }
    }

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();

        m_rankingListBox = m_uiRoot.FindChild<ListBox>("List");
        m_increaseAtk = m_uiRoot.FindChild<Button>("ItemBuy01");
        m_increaseDef = m_uiRoot.FindChild<Button>("ItemBuy02");


        m_infoFrame = m_uiRoot.FindChild("WorldBossInfoFrame");
        m_comingSoonFrame = m_uiRoot.FindChild("ComingSoonFrame");
        m_worldbossEndFrame = m_uiRoot.FindChild("EndFrame");

        // Both buttons share OnSelectItem, which tells them apart by the StartingItemProperty
        // stored under "Self" in the button's own binder.
        m_increaseAtk.ButtonCallback = OnSelectItem;
        m_increaseDef.ButtonCallback = OnSelectItem;

        m_deltaTime = 0.0f;
    }

    public override void OnEnableUI()
    {
        // The state stays Invalid until the server reply arrives, so Update does nothing and
        // GoToWorldBoss goes no further than its guest check in the meantime.
        m_currentState = WorldBossState.Invalid;

        m_remainTime.Data = "";
        m_comingSoonTime.Data = "";
        m_rankingRate.Data = "";
        m_infoFrame.IsActive = false;
        m_worldbossEndFrame.IsActive = false;
        m_comingSoonFrame.IsActive = false;
        m_increaseAtk.IsActive = false;
        m_increaseDef.IsActive = false;

        m_uiRoot.DataBinder = DataBinder;

        m_rankingListBox.DataBinder = SingleTon<WorldBossRanking>.Instance.DataBinder;
        // Selecting a row stores the nickname in MRResult.SelectedNickname and sends a friend card
        // request for it, skipping empty names and the player's own.
        m_rankingListBox.SelectedCallback = (selectedUI) =>
        {
            string strName = selectedUI.DataBinder.Get<string>("NameTextString");
            if (string.IsNullOrEmpty(strName) || strName == SingleTon<UserData>.Instance.Nickname)
                return;

            PKT_MR_CS_FRIEND_CARD_INFO friend = new PKT_MR_CS_FRIEND_CARD_INFO();
            friend.friendNickName = strName;

            MRResult.SelectedNickname = strName;

            MRNetwork.GameServer.Enqueue(friend);
        };

        MRNetwork.GameServer.Enqueue(new PKT_MR_CS_WORLDBOSS_INFO(), new PKT_MR_CS_WORLDBOSS_RANKING(), () =>
        {
            PKT_MR_SC_WORLDBOSS_INFO pkt = GlobalData.WorldBossInfo;

            m_ranking.Data = pkt.ranking; //'0'이면 표시안함
            m_damage.Data = pkt.totalScore;

            // The rate is the share of players ranked above, using integer division: ranking 1 of
            // 200 gives 0%, and ranking 51 of 200 gives 50*100/200 = 25%. A zero userCount or
            // ranking blanks the text, which also avoids division by zero.
            if (pkt.userCount == 0 || pkt.ranking == 0)
                m_rankingRate.Data = "";
            else
                m_rankingRate.Data = string.Format("{0}%", (((pkt.ranking - 1) * 100) / pkt.userCount));


            // Play needs a boss ID and isCalcRanking other than 1; failing that, a coming-soon
            // boss is checked before an ended one.
            if (pkt.bossID != 0 && 1 != pkt.isCalcRanking) //현재 진행중인 보스
            {
                m_currentState = WorldBossState.Play;

                // GoToWorldBoss checks this stored count against 1 before it allows a start.
                SingleTon<UserData>.Instance.RemainChallengeCount = (pkt.maxBattleCount - pkt.battleCount);  //byte

                // The prefix is kept as part of the text; for example, battleCount 2 with
                // maxBattleCount 5 shows 3/5 after it.
                m_challengeCount.Data = string.Format("#ff0000#{0}/{1}", (pkt.maxBattleCount - pkt.battleCount), pkt.maxBattleCount);

                WorldBossProperty bossProp = WorldBossTable.GetProperty(pkt.bossID);
                MonsterProperty monsterProp = MonsterTable.GetProperty(bossProp.monsterID);

                m_recommendElementMark.Data = MRUtil.GetRecommendElementIcon(bossProp.element); //추천 액션!
                m_worldBossImageBox.Data = AssetManager.ImageCompositor.Retrieve(bossProp.imageName);
                m_worldBossName.Data = AssetManager.ImageCompositor.Retrieve(bossProp.textImageName);
                m_rankingTitle.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_text_worldboss01");

                // The end time is fixed as local now plus remainSec, so later countdowns rely only
                // on the local clock.
                m_bossRemainTime = MRUtil.AddSeconds(System.DateTime.Now, pkt.remainSec);

                // Called once right away so the text is filled before the first one-second tick in
                // Update.
                UpdateRemainTime();
                UpdateStartingItemBtns();
            }
            else if (pkt.comingSoonWorldBossID != 0)
            {
                m_comingSoonFrame.IsActive = true;
                m_currentState = WorldBossState.ComingSoon;
                // Five extra seconds are added to the announced start offset before the countdown
                // target is fixed.
                m_nextGenTime = MRUtil.AddSeconds(System.DateTime.Now, pkt.comingSoonWorldBossStartSec + 5);
                UpdateComingSoonTime();

                m_rankingTitle.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_text_box_bossranking01");
                WorldBossProperty bossProp = WorldBossTable.GetProperty(pkt.comingSoonWorldBossID);
                m_worldBossImageBox.Data = AssetManager.ImageCompositor.Retrieve(bossProp.imageName);
            }
            else if (pkt.oldBossID != 0)
            {
                m_worldbossEndFrame.IsActive = true;
                m_currentState = WorldBossState.End;

                m_rankingTitle.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_text_box_bossranking01");

                WorldBossProperty bossProp = WorldBossTable.GetProperty(pkt.oldBossID);
                m_worldBossImageBox.Data = AssetManager.ImageCompositor.Retrieve(bossProp.imageName);
            }
        });
    }

    /// <summary>
    /// Update acts only in Play and ComingSoon, while GoToWorldBoss uses ComingSoon and End to show
    /// a message instead of starting.
    /// </summary>
    enum WorldBossState
    {
        Invalid,
        Play,
        End,
        ComingSoon
    }

    UIRoot m_uiRoot;
    DataBinder m_dataBinder;
    System.DateTime m_bossRemainTime;
    System.DateTime m_nextGenTime;
    float m_deltaTime;
    WorldBossState m_currentState;

    DataSource<string> m_challengeCount = new DataSource<string>("");
    DataSource<string> m_remainTime = new DataSource<string>("");
    DataSource<string> m_comingSoonTime = new DataSource<string>("");
    DataSource<string> m_rankingRate = new DataSource<string>("");

    DataSource<int> m_ranking = new DataSource<int>(0);
    DataSource<int> m_damage = new DataSource<int>(0);

    DataSource<ImageCompositor> m_recommendElementMark = new DataSource<ImageCompositor>(null);
    DataSource<ImageCompositor> m_worldBossImageBox = new DataSource<ImageCompositor>(null);
    DataSource<ImageCompositor> m_worldBossName = new DataSource<ImageCompositor>(null);
    DataSource<ImageCompositor> m_rankingTitle = new DataSource<ImageCompositor>(null);

    ListBox m_rankingListBox;
    UIElement m_infoFrame;
    UIElement m_worldbossEndFrame;
    UIElement m_comingSoonFrame;

    Button m_increaseAtk;
    Button m_increaseDef;

    /// <summary>
    /// UpdateStartingItemBtns copies the table binders into these, so the PriceNumber override is
    /// set here and not on the table properties' own binders.
    /// </summary>
    DataBinder m_increaseAtkDataBinder = new DataBinder();
    DataBinder m_increaseDefDataBinder = new DataBinder();

    DataSource<int> m_increaseAtkPrice = new DataSource<int>(0);
    DataSource<int> m_increaseDefPrice = new DataSource<int>(0);

    public override void OnDisableUI()
    {
    }

    public override void OnFocus()
    {
        // Deck.Sync(true) runs before the buttons are rebuilt whenever the screen regains focus.
        Deck.Sync(true);
        UpdateStartingItemBtns();
    }

    public override void OnLostFocus()
    {

    }

    public void Update()
    {
        switch (m_currentState)
        {
            case WorldBossState.Play:
                {
                    // The accumulator resets to zero rather than subtracting UpdateTime, so any
                    // time beyond a second in the last frame is dropped.
                    m_deltaTime += Time.deltaTime;
                    if (m_deltaTime >= UpdateTime)
                    {
                        m_deltaTime = 0.0f;
                        UpdateRemainTime();
                    }
                } break;
            case WorldBossState.ComingSoon:
                {
                    m_deltaTime += Time.deltaTime;
                    if (m_deltaTime >= UpdateTime)
                    {
                        m_deltaTime = 0.0f;
                        UpdateComingSoonTime();
                    }
                }
                break;
        }
    }

    public void CloseSelf()
    {
        // Closes the frame by the name of the UIRoot's GameObject.
        UIManager.Instance.Close(m_uiRoot.name);
    }

    public void GoToWorldBoss()
    {
        //컨텐츠 막는것
        if (GuestLeadMode.Allow != MRSettingTable.IsAllow(AllowContents.WorldBoss))
        {
            // Blocked players get a message whose button callback is MRUtil.RequestJoin.
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, TextType.JLB_WORLDBOSS_NEED_LV, 0, MRUtil.RequestJoin, null);
            return;
        }

        if (m_currentState == WorldBossState.ComingSoon)
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, TextType.JLB_SHORTOFWORLDBOSSCHAL, 0);
            return;
        }
        else if (m_currentState == WorldBossState.End)
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, TextType.JLB_NEWWORLDBOSS_14, 0);
            return;
        }

        // In Play with RemainChallengeCount below 1, a message is shown and no start prompt opens.
        if (m_currentState == WorldBossState.Play && 1 > SingleTon<UserData>.Instance.RemainChallengeCount)
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, TextType.JLB_SHORTOFWORLDBOSSCHAL2, 0);
            return;
        }

        if (m_currentState == WorldBossState.Play)
        {
            UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, TextType.JLB_GOWORLDBOSS_QUESTION, 204, 14,
                (button, databinder) =>
                {
                    PKT_MR_CS_WORLDBOSS_START pkt = new PKT_MR_CS_WORLDBOSS_START();
                    // The cost is computed from the item bitmask when Yes is pressed, not when the
                    // prompt opens.
                    pkt.startItem = MRUtil.GetStartingItemCost(PlayData.WorldBossStartingItem);

                    MRNetwork.GameServer.Enqueue(pkt);
                });
        }
    }

    public void OpenRewardWindow()
    {
        UIManager.Instance.Open("WorldBossRewardFrame");
    }

    public void OpenDeckSetting()
    {
        UIManager.Instance.Open("DeckSettingFrame");
    }

    void OnSelectItem(UIElement button, DataBinder dataBinder = null)
    {
        StartingItemProperty prop = button.DataBinder.Get<StartingItemProperty>("Self");
        // The button's current state name decides the direction: Idle selects the item, and any
        // other state deselects it.
        if (button.StateManager.CurrentState.name == "Idle")
        {
            // The price of all chosen items plus this one must be covered in gold, or the
            // button stays Idle.
            int price = MRUtil.StartingItemTotalPrice(PlayData.WorldBossStartingItem) + prop.Price;

            if (false == MRUtil.IsEnoughItem(MR.ItemType.Gold, price))
                return;

            button.SetTransition("Selected");
            // OR sets this item's bit, so each item appears in the mask at most once; for example,
            // mask 0 with an item value of 2 becomes 2.
            PlayData.WorldBossStartingItem |= (int)prop.name;
        }
        else
        {
            button.SetTransition("Idle");
            // XOR runs only when the bit is already set, so it clears the bit and never turns on
            // an unselected item.
            if (0 != (PlayData.WorldBossStartingItem & (int)prop.name))
                PlayData.WorldBossStartingItem ^= (int)prop.name;
        }
    }

    private void UpdateRemainTime()
    {
        //현재 보스 남은 시간
        System.TimeSpan gap = m_bossRemainTime - System.DateTime.Now;
        m_remainTime.Data = GetTimeToString(gap);
    }

    private void UpdateComingSoonTime()
    {
        //다음 보스 소환까지 남은 시간
        System.TimeSpan gap = m_nextGenTime - System.DateTime.Now;
        m_comingSoonTime.Data = GetTimeToString(gap);
    }

    private string GetTimeToString(System.TimeSpan timeSpan)
    {
        // Spans over one day add 24 hours per whole day to the Hours component to show total
        // hours; for example, 1 day 3 h 5 m 9 s prints 27:05:09. Exactly one day is not greater
        // than the limit and falls to the second format, printing 00:00:00.
        if (timeSpan.Ticks > 864000000000) //24h * 60m * 60s * 10,000,000
        {
            long duration = (timeSpan.Ticks / 864000000000) * 24;
            return string.Format("{0:00}:{1:00}:{2:00}", duration + timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }
        // Only the seconds are clamped at zero with Mathf.Max; for example, 2 h 3 m 4 s prints
        // 02:03:04.
        return string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, Mathf.Max(0, timeSpan.Seconds));
    }

    private void UpdateStartingItemBtns()
    {
        // Outside Play, the buttons and info frame are hidden and the bitmask is left untouched.
        if (m_currentState != WorldBossState.Play)
        {
            m_increaseAtk.IsActive = false;
            m_increaseDef.IsActive = false;
            m_infoFrame.IsActive = false;
            return;
        }

        m_increaseAtk.IsActive = true;
        m_increaseDef.IsActive = true;
        m_infoFrame.IsActive = true;

        // The helper gets both buttons and the current mask, and its boolean result alone decides
        // whether the mask is cleared.
        bool isValid = MRUtil.UpdateStartingItemBtns(m_increaseAtk, m_increaseDef, null, PlayData.WorldBossStartingItem);
        if (false == isValid) //구매한적 없는 아이템이 기록되어있으니 초기화
            PlayData.WorldBossStartingItem = 0;

        var atkProp = StartingItemTable.GetProperty(StartingItem.IncreaseAtk);
        var defProp = StartingItemTable.GetProperty(StartingItem.IncreaseDef);

        // Each binder is refilled from the item's table binder, and PriceNumber is set after Copy
        // so the copy cannot replace this binding.
        m_increaseAtkDataBinder.Copy(atkProp.DataBinder);
        m_increaseAtkDataBinder.SetDelegator<int>("PriceNumber", m_increaseAtkPrice.Delegator);

        m_increaseDefDataBinder.Copy(defProp.DataBinder);
        m_increaseDefDataBinder.SetDelegator<int>("PriceNumber", m_increaseDefPrice.Delegator);

        // A VIP free attack or defense boost shows a price of 0; otherwise the table price is
        // shown.
        m_increaseAtkPrice.Data = SingleTon<VIPDatas>.Instance.IsFreeAttackUp() ? 0 : atkProp.Price;
        m_increaseDefPrice.Data = SingleTon<VIPDatas>.Instance.IsFreeDefenseUp() ? 0 : defProp.Price;

        m_increaseAtk.DataBinder = m_increaseAtkDataBinder;
        m_increaseDef.DataBinder = m_increaseDefDataBinder;

    }
}
