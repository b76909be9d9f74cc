/*
 * Runs guided tutorials as coroutines, picking one from the static Mode when the UI is enabled.
 * Each step sets a message, opens or closes frames through m_uiStack, and either waits a fixed
 * time or suspends until Next resumes the registered command. The invisible next button covers
 * either the whole screen or one element of the top frame, shown by a finger effect. The account
 * tutorial sends the nickname and drawn actors to the server, requests game info, then calls
 * TutorialCallback. Disabling records Mode in local save data.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Shared;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;
using SharedEngine;
using SharedEngine.Command;
using SharedEngine.Game;
using SharedEngine.NativeBinder;
using SharedEngine.States;
using SharedEngine.UI;
using UnityEngine;

//-------------------------------------------------------------------------------------------------
public class UITutorial : StateEventScript
{
    /// <summary>
    /// Frames opened by the tutorial, newest on top. FindElement searches only the top one and
    /// CloseLastUI pops and closes it, so opens and closes must pair in order.
    /// </summary>
    private Stack<UIRoot> m_uiStack = new Stack<UIRoot>();
    /// <summary>
    /// Created fresh whenever the nickname frame opens and bound to its NicknameEdit field;
    /// OnSendNickname reads it.
    /// </summary>
    private DataSource<string> m_nickname;
    /// <summary>
    /// Zero until a character is drawn, and OnSendNickname treats zero as none drawn.
    /// </summary>
    private int m_characterID;
    private int m_cardmonID;

    /// <summary>
    /// Static so a caller sets it before the UI is enabled; OnEnableUI picks the coroutine from it
    /// and OnDisableUI resets it to Invalid.
    /// </summary>
    public static TutorialMode Mode;
    /// <summary>
    /// Invoked with no null check when the account tutorial completes, so it must be assigned
    /// before then.
    /// </summary>
    public static TutorialCallback TutorialCallback;

    private UIRoot m_uiRoot;
    private Button m_nextButton;
    private Button m_skipButton;
    private TextBox m_messageTextBox;
    private Effect m_fingerFX;
    /// <summary>
    /// Handle of the running coroutine; Next resumes it and SkipTutorial clears it.
    /// </summary>
    private CoroutineCommand m_coroutineCommand;

    /// <summary>
    /// Set by the skip paths; decides whether a successful nickname send resumes the coroutine or
    /// finishes on its own. Cleared in OnDisableUI.
    /// </summary>
    private bool m_isSkip;

    //---------------------------------------------------------------------------------------------
    // Tutorials :

    // AlbaIntroduce 
    //  <info>
    //  해당 튜터리얼은 MODE에 상관없이 메인으로 튜터리얼 맵테이블에 있고 튜터리얼 트리거를 만나면 실행됩니다.
    //  </info>
    private System.Collections.Generic.IEnumerator<CoroutinePhase> AlbaTutorial()
    {        
        yield return Suspend.Do(0.5f);

        EnableNextButton();
        SetMessage(50101); // 일단 용병이 총 3명이야.
        yield return Suspend.Do();
                
        OpenUI("PartTimeFrame");
        SetMessage(50102); // 서로 다른 특기가 있으니 아까 받은 보석을 착용해서 필요할 때마다 용병을 교체해가며 개임을 하자.
        yield return Suspend.Do();

        SetMessage(50103); // 근세는 탱커형 용병이야.
        yield return Suspend.Do();

        LightenBackGround();

        // The entry is looked up in PartTimeFrame, the top of m_uiStack, and only its rect accepts
        // the tap.
        EnableNextButton("PartTimeListInfo_new(Clone)");
        yield return Suspend.Do();

        DarkenBackGround();

        SetMessage(50104); // 한번 근세에 대하여 알아보자.
        EnableNextButton();
        yield return Suspend.Do();
        UIElement partTimeInfo = FindElement("PartTimeListInfo_new(Clone)");
        // The entry's bound PartTimeData becomes the global selection and is kept in partTimedata
        // for the item set frame later.
        PartTimeData partTimedata = partTimeInfo.DataBinder.Get<PartTimeData>("Self");
        GlobalData.SelectedPartTimeData = partTimedata;

        DisableNextButton();
        LightenBackGround();

        yield return Suspend.Do(0.1f);

        EnableNextButton("CardSlot01");
        yield return Suspend.Do();

        UIElement cardSlot = FindElement("CardSlot01");
        // PartTimeFrame is still on top, so CardSlot01 is found there; its DeckSlot child's
        // binding becomes the slot that receives the character below.
        UIElement deckSlot = cardSlot.FindChild("DeckSlot");
        GlobalData.SelectedPartTimeDeckSlot = deckSlot.DataBinder.Get<PartTimeDeckSlot>("Self");

        DisableNextButton();
        OpenUI("PartTimeDeckInvenFrame");

        // Waits before the newly pushed inventory frame becomes the lookup target.
        yield return Suspend.Do(0.3f);

        EnableNextButton("InvenCharacter_new(Clone)");
        yield return Suspend.Do();

        UIElement invenCharacter = FindElement("InvenCharacter_new(Clone)");
        // Assigning the inventory entry's binder to the selected slot performs the equip the step
        // just pointed at.
        GlobalData.SelectedPartTimeDeckSlot.ActorDataBinder = invenCharacter.DataBinder;

        yield return Suspend.Do(0.1f);

        DisableNextButton();
        // Pops PartTimeDeckInvenFrame, so GoldGetButton and SetButton are looked up in
        // PartTimeFrame again.
        CloseLastUI();
        DarkenBackGround();

        SetMessage(50105); // 이렇게 자고 있는 용병을 데려오면 등급이 높아질수록
        EnableNextButton();
        yield return Suspend.Do();
        LightenBackGround();

        EnableNextButton("GoldGetButton");
        yield return Suspend.Do();

        DisableNextButton();
        DarkenBackGround();

        SetMessage(50106); // 친구가 만든 골드를 가져가는거니 미스없이 잘 가져가자.
        EnableNextButton();
        yield return Suspend.Do();
        SetMessage(50107); // 더 좋은 아이템을 착용시켜 줄수록 얻을 수 있는 골드가 증가해.
        yield return Suspend.Do();
        LightenBackGround();

        EnableNextButton("SetButton");
        yield return Suspend.Do();

        DisableNextButton();
        yield return Suspend.Do(0.1f);

        // The set frame is opened and filled here: its Items list gets the item set binder of the
        // part-timer chosen above, and that set's actors are shown.
        UIRoot partTimeSetFrame = OpenUI("PartTimeSetFrame");    
        ListBox listBox = partTimeSetFrame.FindChild<ListBox>("Items");
        listBox.DataBinder = partTimedata.ItemSet.DataBinder;
        RenderActorManager.Instance.SetVisible(partTimedata.ItemSet.ActorDatas);
        
        DarkenBackGround();
        SetMessage(50108); // 착용중인 아이템은 이와같이 보여지고
        EnableNextButton();
        yield return Suspend.Do();
        LightenBackGround();

        EnableNextButton("CloseButton");
        yield return Suspend.Do();
        DisableNextButton();

        // Pops PartTimeSetFrame; PartTimeFrame stays on the stack until OnDisableUI clears it.
        CloseLastUI();
        DarkenBackGround();
        
        SetMessage(50109); // 이정도면 충분히 알바을 보냈을 수 있을것 같아.
        EnableNextButton();
        yield return Suspend.Do();

        yield return Suspend.Do(0.1f);
        LightenBackGround();
        // Ends without a server request or TutorialCallback, unlike the account tutorial.
        CloseSelf(); // 튜터리얼 종료
    }

    //---------------------------------------------------------------------------------------------
    private void SkipAlba()
    {
        // Mirrors the end of AlbaTutorial: hide the button, lift the overlay and close, with
        // m_isSkip marking the exit.
        DisableNextButton();
        LightenBackGround();
        m_isSkip = true; // 강제종료가 아님.
        CloseSelf();
    }

    //---------------------------------------------------------------------------------------------
    // CreateAccountTutorial
    //  <info>
    //  해당 튜터리얼은 MODE에 상관없이 가자마자 무조건 극초반에 실행됩니다.
    //  </info>
    private IEnumerator<CoroutinePhase> CreateAccountTutorial()
    {
        yield return Suspend.Do(0.5f);

        EnableNextButton();
        SetMessage(50001); // 안녕! 반가워!
        yield return Suspend.Do();
        SetMessage(50002); // 내 도움으로 너는 편하게 인류를 위기에서 구해준다는 이야기지. 어때? 할 수 있겠어?
        yield return Suspend.Do();

        SetMessage(50003); // 편하게라는 단어에 
        yield return Suspend.Do();
        // VillageHUD sits at the bottom of m_uiStack and stays there, so HUD buttons such as
        // GambleButton are found once the frames above it are popped.
        OpenUIFirstLayer("VillageHUD");
        DisableNextButton();

        yield return Suspend.Do(0.15f);
        LightenBackGround();

        EnableNextButton("GambleButton");
        yield return Suspend.Do();
        DisableNextButton();

        OpenUI("GambleFrame");
        // Polls every 0.1 s until gamble data exists so the gamble item is present before it is
        // targeted; without data the loop keeps waiting.
        while (true)
        {
            if (Gamble.Instance.IsExistGambleData())
            {
                break;
            }

            yield return Suspend.Do(0.1f); // 임시
        }

        EnableNextButton("GambleItem_New(Clone)");
        yield return Suspend.Do();
        DisableNextButton();

        GlobalData.AniUIType = AnimationUIType.Gamble;
        OpenUI("AnimationFrame");

        // Plays the gamble animation for a fixed 2 seconds, then pops AnimationFrame so the result
        // opens over GambleFrame.
        yield return Suspend.Do(2.0f);
        CloseLastUI();

        UIRoot gambleResult = OpenUI("GambleResult_01");
        ListBox resultListBox = gambleResult.FindChild<ListBox>("ItemList");
        DataBinderList dataBinderList = new DataBinderList("ItemList");

        // The draw is made on the client: a random ID from the tutorial character list becomes a
        // CharacterData, is added to the inventory and is bound to the result list.
        m_characterID = GetRandomCharacterID();
        CharacterData tutorialCharacter = new CharacterData(m_characterID, 1, 0, 0, -1, null);
        UserData.Instance.CharacterInven.AddItem(tutorialCharacter, false);

        dataBinderList.AddData(tutorialCharacter.DataBinder, false);
        resultListBox.DataBinder = dataBinderList.SelfDataBinder;
        RenderActorManager.Instance.SetVisible(tutorialCharacter);

        EnableNextButton("CloseButton");
        yield return Suspend.Do();
        DisableNextButton();

        // Pops GambleResult_01 then GambleFrame, leaving VillageHUD alone on the stack for the
        // next GambleButton lookup.
        CloseLastUI(); CloseLastUI();

        SetMessage(50004); // 지금 가챠로 획득한 캐릭터는 우리들이 주고받는 대화 메시지
        DarkenBackGround();

        yield return Suspend.Do(0.15f);
        EnableNextButton();
        yield return Suspend.Do();
        SetMessage(50005); // 이제 소리도 나오고 터치도 되고 대화형식으로 지낼수 있어.
        yield return Suspend.Do();
        LightenBackGround();

        yield return Suspend.Do(0.15f);

        EnableNextButton("GambleButton");
        yield return Suspend.Do();
        DisableNextButton();

        UIRoot gambleFrame = OpenUI("GambleFrame");
        Tab cardmonTab = gambleFrame.FindChild<Tab>("CardmonTab");
        // Invoking CardmonTab switches the reopened gamble frame to cardmons before its item is
        // targeted.
        cardmonTab.Invoke();

        EnableNextButton("GambleItem_New(Clone)");
        yield return Suspend.Do();
        DisableNextButton();

        GlobalData.AniUIType = AnimationUIType.Gamble;
        OpenUI("AnimationFrame");

        yield return Suspend.Do(2.0f);
        CloseLastUI();

        gambleResult = OpenUI("GambleResult_01");
        resultListBox = gambleResult.FindChild<ListBox>("ItemList");
        dataBinderList = new DataBinderList("ItemList");

        m_cardmonID = GetRandomCardmonID();
        CardmonData tutorialCardmon = new CardmonData(m_cardmonID, 1, 0, 0, -1, false, null);
        UserData.Instance.CardmonInven.AddItem(tutorialCardmon, false);

        dataBinderList.AddData(tutorialCardmon.DataBinder, false);
        resultListBox.DataBinder = dataBinderList.SelfDataBinder;
        // Both actors are made visible together so the character drawn earlier stays shown.
        RenderActorManager.Instance.SetVisible(new ActorData[] { tutorialCardmon, tutorialCharacter });

        EnableNextButton("CloseButton");
        yield return Suspend.Do();
        DisableNextButton();

        CloseLastUI(); CloseLastUI();

        SetMessage(50006);
        DarkenBackGround();

        yield return Suspend.Do(0.15f);
        EnableNextButton();
        yield return Suspend.Do();
        SetMessage(50007); // 이렇게 가챠를 보여줘서 선물을 주기도 하고 게임 자체가 선물이 가득해.
        yield return Suspend.Do();
        SetMessage(50008); // 얻은 선물로 영웅들을 강하게 만들거나 편성할수도 있어. 그럼 덱을 짜볼까?
        yield return Suspend.Do();

        DisableNextButton();
        LightenBackGround();

        yield return Suspend.Do(0.15f);

        EnableNextButton("DeckButton");
        yield return Suspend.Do();

        OpenUI("DeckSettingFrame");

        EnableNextButton("CharacterSlot01");
        yield return Suspend.Do();

        // Index 0 of GetCharacterSlot(0) becomes the selected slot; the tapped inventory entry is
        // not read, and the drawn character's binder is assigned directly.
        GlobalData.SelectedDeckSlot = UserData.Instance.Deck.GetCharacterSlot(0)[0];
        OpenUI("DeckInvenFrame");

        yield return Suspend.Do(0.5f);

        EnableNextButton("InvenCharacter_new(Clone)");
        yield return Suspend.Do();

        GlobalData.SelectedDeckSlot.ActorDataBinder = tutorialCharacter.DataBinder;
        CloseLastUI();

        // DeckInvenFrame has been popped, so CardmonSlot01 is found in DeckSettingFrame.
        EnableNextButton("CardmonSlot01");
        yield return Suspend.Do();

        GlobalData.SelectedDeckSlot = UserData.Instance.Deck.GetCardmonSlots(0)[0];
        OpenUI("DeckInvenFrame");

        yield return Suspend.Do(0.5f);

        // The cardmon inventory entry shares the InvenCharacter_new(Clone) element name.
        EnableNextButton("InvenCharacter_new(Clone)");
        yield return Suspend.Do();

        GlobalData.SelectedDeckSlot.ActorDataBinder = tutorialCardmon.DataBinder;
        CloseLastUI();

        RenderActorManager.Instance.SetVisible(new ActorData[] { tutorialCardmon, tutorialCharacter });

        // CloseButton is found in DeckSettingFrame, which the following CloseLastUI pops, leaving
        // VillageHUD.
        EnableNextButton("CloseButton");
        yield return Suspend.Do();
        CloseLastUI();

        DisableNextButton();
        DarkenBackGround();

        yield return Suspend.Do(0.15f);
        EnableNextButton();

        SetMessage(50009); // 선물은 이런식으로 장착해 줄 수있어.
        yield return Suspend.Do();        
        SetMessage(50010); // 반가워! 내 이름은 알바야. 너는?
        yield return Suspend.Do();
        LightenBackGround();

        DisableNextButton();
        yield return Suspend.Do(0.15f);

        // The nickname frame is opened on a layer of its own through UIManager directly, not pushed
        // on m_uiStack, so it is closed below with CloseLastLayer instead of CloseLastUI.
        UIRoot nicknameFrame = UIManager.Instance.Open("NicknameFrame", null, true);

        m_uiRoot.FindChild("NicknameEdit");
        Button okButton = nicknameFrame.FindChild<Button>("OK");

        m_nickname = new DataSource<string>("", "NicknameEdit");
        nicknameFrame.DataBinder = m_nickname.SelfDataBinder;

        // On a successful send, OnSendNickname calls Next, which releases the bare Suspend.Do
        // below.
        okButton.ButtonCallback = OnSendNickname;

        yield return Suspend.Do();
        UIManager.Instance.CloseLastLayer();

        DarkenBackGround();

        SetMessage(50011); // 우리가 처음 만나게 된 것도 공식적으로는 인류에게 닥친 위기 때문이야.
        yield return Suspend.Do(0.15f);

        EnableNextButton();
        yield return Suspend.Do();
        SetMessage(50012); // 자 그럼 서로 얘기를 나눴으니까 다시 힘내서 싸워보자.
        yield return Suspend.Do();
        LightenBackGround();

        yield return Suspend.Do(0.15f);

        // Requests the game info packets; the tutorial closes and TutorialCallback runs only once
        // they are answered.
        CompleteTutorial();
    }

    //---------------------------------------------------------------------------------------------
    private void OnSendNickname(UIElement button, DataBinder dataBinder = null)
    {
        // Names under 3 characters fail. Exactly 3 must match the whole-string pattern and pass
        // the word filter, and longer names are weighed per character. Each failure shows the same
        // message box and leaves the frame open for another try.
        int length= m_nickname.Data.Length;
        if (length < 3)
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, 311, 21);
            return;
        }
        else if(length == 3)
        {
            // The pattern allows only the listed ideograph ranges, ASCII letters and digits. Three
            // such characters weigh at most 9, so no weight check is needed here.
            bool isCondition = Regex.IsMatch(m_nickname.Data, "^[\\u4e00-\\u9fa5\\uf900-\\ufa2da-zA-Z0-9]*$");
            if (isCondition == false || FilteringWordTable.IsContains(m_nickname.Data) == true)
            {
                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, 311, 21);
                return;
            }
        }
        else
        {
            int chineseCount = 0;
            int asciiCount = 0;
            int otherCount = 0;
            int validCount;

            // Each ideograph weighs 3, each ASCII letter or digit 2, and any other character
            // rejects the name. For example, 5 ideographs weigh 15 and pass while 6 weigh 18 and
            // fail; 8 letters weigh 16 and pass while 9 fail.
            foreach (char character in m_nickname.Data)
            {
                if (Regex.IsMatch(character.ToString(), "^[\\u4e00-\\u9fa5\\uf900-\\ufa2d]*$") == true)
                    chineseCount += 3;
                else if (Regex.IsMatch(character.ToString(), "^[a-zA-Z0-9]*$") == true)
                    asciiCount += 2;
                else
                    ++otherCount;
            }
            validCount = chineseCount + asciiCount;

            Log.Info("ChineseCount : " + chineseCount);
            Log.Info("asciiCount : " + asciiCount);
            Log.Info("otherCount : " + otherCount);
            Log.Info("validCount : " + validCount);

            if (otherCount != 0 || validCount > 16 || FilteringWordTable.IsContains(m_nickname.Data) == true)
            {
                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, 311, 21);
                return;
            }
        }       
                       
        // Zero means no character was drawn, as after a skip before the first gamble, so a random
        // one is chosen and the packet still carries one.
        if (m_characterID == 0)
        {
            // 사실 진행될 수 없는 상황이긴함.
            m_characterID = GetRandomCharacterID();
        }

        List<short> characters = new List<short>();
        // IDs are narrowed to short for the packet.
        characters.AddRange(new short[] { (short)m_characterID });

        // The nickname is stored locally before the server answers.
        UserData.Instance.Nickname = m_nickname.Data;

        PKT_MR_CS_TUTORIAL_CLEAR packet = new PKT_MR_CS_TUTORIAL_CLEAR();
        packet.nickName = m_nickname.Data;
        packet.characters = characters;
        // The packet carries the drawn cardmon; a skip, having drawn none, offers the whole
        // tutorial cardmon list.
        packet.cardmons = m_cardmonID != 0 ? new List<short> { (short)m_cardmonID } : new List<short>(GlobalData.TutorialInfo.cardmons);
        packet.gems = new List<short>();

        // Runs after the server's reply, which is read from MRResult.IsSuccessTutorial rather than
        // from a callback argument.
        MRNetwork.GameServer.Enqueue(packet, delegate ()
        {
            if (MRResult.IsSuccessTutorial == true)
            {
                JaguarSDKWrapper.Instance.onRoleCreate();

                // SkipTutorial has already nulled the coroutine handle on the skip path. That path
                // therefore closes the nickname layer and completes here instead of resuming.
                if (!m_isSkip)
                {
                    Next();
                }
                else
                {
                    UIManager.Instance.CloseLastLayer();
                    CompleteTutorial();
                }
            }
            else
            {
                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, 312, 21);
            }
        });
    }

    private void CompleteTutorial()
    {
        // Queues all info requests with one completion callback, which runs after them.
        MRNetwork.GameServer.Enqueue(new PKT_MR_CS_CUBIC_PRICE_LIST(),
            new PKT_MR_CS_CUBIC_EVENT_INFO(),
            new PKT_MR_CS_GAMBLE_LIST(),
            new PKT_MR_CS_COLLECTION_INFO(),
            new PKT_MR_CS_COLLECTION_REWARD_LIST(),
            new PKT_MR_CS_CHARACTER_INFO(),
            new PKT_MR_CS_CARDMON_INFO(),
            new PKT_MR_CS_GEM_INFO(),
            new PKT_MR_CS_ENCHANTED_GEM_INFO(),
            new PKT_MR_CS_ATTENDANCE_CALENDAR(),
            new PKT_MR_CS_VIP_INFO(),
            new PKT_MR_CS_FIRST_PURCHASE_EVENT_INFO(),
            new PKT_MR_CS_MiSSION_TYPE_INFO(), delegate ()
        {
            // On Google Play, closing waits for the in-app inventory cleanup callback, and its
            // success flag is ignored.
            if (CommonNativeBinder.Instance.MarketType == MarketType.GooglePlay)
            {
                Action<bool> RemoveListener = null;
                RemoveListener = delegate (bool isSuccess)
                {
                    CloseSelf();
                    TutorialCallback();
                };
                InAppGooglePlay.CleanInventory(RemoveListener);
            }
            else
            {
                CloseSelf();
                TutorialCallback();
            }
        });
    }

    //---------------------------------------------------------------------------------------------
    private void SkipCreateAccount()
    {
        LightenBackGround();
        DisableNextButton();
        m_isSkip = true;

        // Opens the same nickname frame as the coroutine, so a skipping player still picks a name;
        // with m_isSkip set, a successful send completes directly.
        UIRoot nicknameFrame = UIManager.Instance.Open("NicknameFrame", null, true);

        m_uiRoot.FindChild("NicknameEdit");
        Button okButton = nicknameFrame.FindChild<Button>("OK");

        m_nickname = new DataSource<string>("", "NicknameEdit");
        nicknameFrame.DataBinder = m_nickname.SelfDataBinder;

        okButton.ButtonCallback = OnSendNickname;
    }

    //---------------------------------------------------------------------------------------------
    private int GetRandomCharacterID()
    {
        // Random.Range with int bounds excludes the upper bound, so 3 entries give index 0, 1 or
        // 2. The list must not be empty, since indexing an empty array throws.
        int rand = UnityEngine.Random.Range(0, GlobalData.TutorialInfo.characters.Length);
        return GlobalData.TutorialInfo.characters[rand];
    }

    //---------------------------------------------------------------------------------------------
    private int GetRandomCardmonID()
    {
        int rand = UnityEngine.Random.Range(0, GlobalData.TutorialInfo.cardmons.Length);
        return GlobalData.TutorialInfo.cardmons[rand];
    }
    //-------------------------------------------------------------------------------------------------
    // TankerTutorial 
    private IEnumerator<CoroutinePhase> TankerTutorial()
    {
        // Finishes at once without closing the UI, and SkipTanker does nothing.
        yield break;
    }

    //---------------------------------------------------------------------------------------------
    private void SkipTanker()
    {
    }

    //---------------------------------------------------------------------------------------------
    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_nextButton = m_uiRoot.FindChild<Button>("NextButton");
        m_skipButton = m_uiRoot.FindChild<Button>("SkipButton");
        m_messageTextBox = m_uiRoot.FindChild<TextBox>("Message");
    }

    //---------------------------------------------------------------------------------------------
    public override void OnEnableUI()
    {
        // Starts with the next button hidden and back navigation blocked. A Mode outside the four
        // cases registers nothing and leaves m_coroutineCommand unchanged.
        DisableNextButton();
        GlobalData.IsAbleBackButton = false;
        GlobalData.IsTutorial = true;

        switch (Mode)
        {
            case TutorialMode.CreateAccount:
            {
                m_coroutineCommand = CoroutineManager.Instance.Register(CreateAccountTutorial());
                break;
            }

            case TutorialMode.Alba:
            {
                m_coroutineCommand = CoroutineManager.Instance.Register(AlbaTutorial());
                break;
            }

            case TutorialMode.Healer:
            {
                m_coroutineCommand = CoroutineManager.Instance.Register(HealerTutorial());
                break;
            }

            case TutorialMode.Tanker:
            {
                m_coroutineCommand = CoroutineManager.Instance.Register(TankerTutorial());
                break;
            }
        }
    }

    //---------------------------------------------------------------------------------------------
    public override void OnDisableUI()
    {
        // ORs Mode's bits into the saved tutorialMode flags and saves, so finished modes
        // accumulate. This must run before Mode is reset to Invalid.
        LocalSaveData.Instance.tutorialMode |= (int)Mode;
        LocalSaveData.Save();

        m_isSkip = false;

        Mode = TutorialMode.Invalid;
        GlobalData.IsAbleBackButton = true;
        GlobalData.IsTutorial = false;

        // Only forgets the references; frames still open are not closed here.
        m_uiStack.Clear(); // 임시
    }

    //---------------------------------------------------------------------------------------------
    public override void OnFocus()
    {
    }

    //---------------------------------------------------------------------------------------------
    public override void OnLostFocus()
    {
    }

    //---------------------------------------------------------------------------------------------
    public void Next()
    {
        // Resumes the coroutine at its current bare Suspend.Do(). Needs a registered command,
        // which SkipTutorial clears.
        m_coroutineCommand.Resume();
    }

    //---------------------------------------------------------------------------------------------
    public void SkipTutorial()
    {
        // The skip happens only inside the yes/no callback, which dispatches on Mode and then
        // drops the coroutine handle.
        UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 554, 21, 14, delegate (UIElement button, DataBinder dataBinder)
        {
            switch (Mode)
            {
                case TutorialMode.CreateAccount:
                {
                    SkipCreateAccount();
                    break;
                }

                case TutorialMode.Alba:
                {
                    SkipAlba();
                    break;
                }

                case TutorialMode.Healer:
                {
                    SkipHealer();
                    break;
                }

                case TutorialMode.Tanker:
                {
                    SkipTanker();
                    break;
                }
            }

            m_coroutineCommand = null;
        });
    }
        
    //---------------------------------------------------------------------------------------------
    private UIRoot OpenUI(string uiName)
    {
        // Pushing makes the new frame the target of FindElement and lets CloseLastUI close it by
        // name.
        UIRoot uiRoot = UIManager.Instance.OpenAtPrevLast(uiName);
        m_uiStack.Push(uiRoot);

        return uiRoot;
    }

    //---------------------------------------------------------------------------------------------
    private UIRoot OpenUIFirstLayer(string uiName)
    {
        UIRoot uiRoot = UIManager.Instance.OpenAtFirstLayer(uiName);
        m_uiStack.Push(uiRoot);

        return uiRoot;
    }

    //---------------------------------------------------------------------------------------------
    private void CloseLastUI()
    {
        Log.Info(0 == m_uiStack.Count, "열려있는 UI가 없는데 닫으려고 했습니다.");

        // Pops first, then closes by the frame's name; Pop throws on an empty stack.
        UIRoot uiRoot = m_uiStack.Pop();
        UIManager.Instance.Close(uiRoot.name);
    }

    //---------------------------------------------------------------------------------------------
    private UIElement FindElement(string name)
    {
        Log.Error(0 != m_uiStack.Count, "열려있는 UI가 없으므로 FindElement를 할 수 없습니다.");

        // Only the top frame is searched, so an element of a lower frame is not found.
        UIRoot uiRoot = m_uiStack.Peek();
        UIElement element = uiRoot.FindChild(name);

        Log.Error(null != element, string.Format("현재 활성화된 UI에서 name : {0} 을 찾을 수 없습니다.", name));

        return element;
    }

    //---------------------------------------------------------------------------------------------
    private void SetMessage(int textID)
    {
        m_messageTextBox.SetTextID(textID);
    }

    //---------------------------------------------------------------------------------------------
    private void EnableNextButton()
    {
        // The 1280 by 720 rect is offset by half its size around the button placed at (640, 360),
        // spanning 0 to 1280 and 0 to 720 so any tap counts; no finger effect is shown.
        m_nextButton.UIRenderer.SetRect(new UIRect(-640f, -360f, 1280f, 720f));
        m_nextButton.transform.localPosition = new Vector2(640, 360);
        m_nextButton.IsActive = true;
    }

    //---------------------------------------------------------------------------------------------
    private void EnableNextButton(string uiName)
    {
        UIElement element = FindElement(uiName);

        Vector3 accuPos = Vector3.zero;
        Vector3 objPos = element.HotSpot;
        UIRect originRect = element.UIRenderer.OriginalRect;
        UIRect renewRect = new UIRect();

        // The clipped rect is shifted by the element's accumulated local position, and the button
        // sits at the origin, so the tappable area matches the target element.
        element.GetAccumulatedLocalPosition(ref accuPos);
        renewRect.CopyRect(element.UIRenderer.ClippedRect);
        renewRect.Translate(accuPos.x, accuPos.y);

        m_nextButton.UIRenderer.SetRect(renewRect);
        m_nextButton.transform.localPosition = Vector3.zero;
        m_nextButton.IsActive = true;

        // The finger effect is created once and later only reactivated; either way it moves to the
        // element's hot spot with z lowered by 10.
        if (null == m_fingerFX) m_fingerFX = EffectPlayer.Play("fx_ui_tutorial_01", objPos);
        else m_fingerFX.gameObject.SetActive(true);
        objPos.z -= 10;
        m_fingerFX.transform.position = objPos;
    }

    //---------------------------------------------------------------------------------------------
    private void DisableNextButton()
    {
        m_nextButton.IsActive = false;

        if (null != m_fingerFX)
        {
            m_fingerFX.gameObject.SetActive(false); // 리소스 해제 하지않고 비활성화 상태로 돌림.
        }
    }

    //---------------------------------------------------------------------------------------------
    private void LightenBackGround()
    {
        // The light and dark states pair the overlay transition with the skip button, which is
        // touchable only while darkened.
        m_skipButton.IsTouchable = false;
        m_uiRoot.SetTransition("FadeOut");
    }

    //---------------------------------------------------------------------------------------------
    private void DarkenBackGround()
    {
        m_skipButton.IsTouchable = true;
        m_uiRoot.SetTransition("FadeIn");
    }

    //---------------------------------------------------------------------------------------------
    private void CloseSelf()
    {
        // Closes this tutorial frame by its own GameObject name.
        UIManager.Instance.Close(name);
    }

    //---------------------------------------------------------------------------------------------
    // HealerIntroduce 
    //  <info>
    //  해당 튜터리얼은 MODE에 상관없이 메인으로 튜터리얼 맵테이블에 있고 튜터리얼 트리거를 만나면 실행됩니다.
    //  </info>
    private IEnumerator<CoroutinePhase> HealerTutorial()
    {
        // Like TankerTutorial, finishes at once, and SkipHealer does nothing.
        yield break;
    }

    //---------------------------------------------------------------------------------------------
    private void SkipHealer()
    {
    }
}
