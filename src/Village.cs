/*
 * Drives the village lobby scene. OnPostAwake sets the game state and registers the scene in
 * GlobalData. OnPostStart resets render actors and plays the lobby effect. It then either opens
 * the create-account tutorial or builds the HUD, calendar, notice and chat connection directly;
 * after the tutorial, OnDoneCreateAccountTutorial does that setup and also ApplyDeck. ApplyDeck
 * places up to three deck characters at the hero markers, reuses characters already in the scene,
 * and rebuilds their name tags. OpenRewardMessageBox shows queued reward messages at stepped
 * depths and clears those queues in PlayData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SharedEngine.UI;
using Shared;
using Shared.Helper;
using Shared.Data;
using Shared.UnityDebug;
using SharedEngine.Command;
using SharedEngine.Timer;
using SharedEngine.Game;
using SharedEngine.Cameras;
using SharedEngine.Tables;
using SharedEngine.Input;

/// <summary>
/// OnPostStart reads the first NavMeshSector from World into PlayData.Sector.
/// </summary>
[RequireComponent(typeof(NavMeshSector))]
public class Village : GameMain {

    public string m_bgm = "";

    /// <summary>
    /// ApplyDeck reads indices 0 to 2, so at least three hero markers are needed.
    /// </summary>
    public Transform []  m_heroPositions;
    public Transform[] m_cardmonPositions;

    static Vector3 InitPos = new Vector3(-25,0,-1);
    List<Character> m_characters = new List<Character>();
    List<UIRoot> m_nameTags = new List<UIRoot>();


    /// <summary>
    /// Returns true for every signal without acting on it.
    /// </summary>
    protected override bool ReceiveVirtualInput(SignalCode code, SignalState state, float signalValue, float continousTime)
    {
        return true;
    }
    

    MRCameraScroll m_cameraScroll;
    UIRoot m_hud;
    
    protected override void OnPostAwake()
    {
        GlobalData.GameStateMode = GameStateMode.Village;
        TouchScreen.IsMultiTouch = false;
        
        m_cameraScroll = Camera.main.GetComponent<MRCameraScroll>();
        GlobalData.Village = this;
    }


    protected override void OnPostStart()
    {
        GlobalData.IsAbleBackButton = true;

        SingleTon<RenderActorManager>.Instance.ResetAllRenderActor();

        ScreenDevice.s_noneCallback = null;

        // TimeEventID 0 selects the default lobby effect; any other ID plays the effect named by
        // that time-event preset.
        if (0 == GlobalData.TimeEventID)
        {
            EffectPlayer.Play(MRSettingTable.LobbyDefaultFX);
        }
        else
        {
            TimeEventPresetProperty timeEventProperty = TimeEventPresetTable.GetProperty(GlobalData.TimeEventID);
            EffectPlayer.Play(timeEventProperty.lobbyEffectName);
        }

        // While TutorialInfo is set, the HUD, calendar, notice and chat connection wait for the
        // tutorial callback.
        if (null != GlobalData.TutorialInfo)
        {
            MRUtil.OpenTutorial(TutorialMode.CreateAccount, new TutorialCallback(OnDoneCreateAccountTutorial));
        }
        else
        {
            CreateHUD();

            OpenCalendar();
            OpenNotice();

            MRNetwork.ChatServer.Connect(null);
        }

        // An empty m_bgm leaves the music unchanged.
        if (0 != m_bgm.Length)
        {
            MusicPlayer.Instance.Play(m_bgm);
        }

        PlayData.Sector = World.Instance.GetFirstSector<NavMeshSector>();

        // Reward and review boxes open only when the user already has a nickname.
        if (false == string.IsNullOrEmpty(Shared.Helper.SingleTon<UserData>.Instance.Nickname))
        {
            OpenRewardMessageBox();
        }
    }

    public void ApplyDeck()
    {
        DeckSlot[] characterDeckSlots;

        // Runs first, so the selectedDeckIndex read below points at a deck whose first slot is
        // filled, or at deck 0 after the reset.
        LocalSaveData.EnsureSelectedDeckIndex();

        // Characters from the last apply are matched by property id and moved into m_characters.
        // Whatever is left over is restored after the loop. Example: old [A, B], new deck [B, C]:
        // B is moved, C is created and A is restored.
        List<Character> prevCharacters = new List<Character>(m_characters);
        m_characters.Clear();
        ClearNameTag();

        characterDeckSlots = Shared.Helper.SingleTon<UserData>.Instance.Deck.GetCharacterSlot(LocalSaveData.Instance.selectedDeckIndex);
        Log.Error(!characterDeckSlots[0].IsEmpty, "어떻게 캐릭터 덱 슬롯이 비었을수 있지..?");

        // Exactly three slots are read. Empty slots are skipped, so m_characters can end up with
        // fewer than three entries.
        for (int i = 0; i < 3; ++i)
        {
            DeckSlot characterDeckSlot = characterDeckSlots[i];
            CharacterData data = characterDeckSlots[i].ActorData as CharacterData;
            Vector3 position = m_heroPositions[i].position;
            Quaternion rotation = m_heroPositions[i].rotation;

            if (false == characterDeckSlots[i].IsEmpty)
            {
                // 기존에 있던 놈은 걔로 쓰고
                Character found = prevCharacters.Find(rhs => rhs.Property.id == characterDeckSlots[i].ActorData.OriginalID);
                if (null != found)
                {
                    prevCharacters.Remove(found);
                    // A reused character is moved to the slot's marker and gets the same setup as
                    // a new one: AI off, circle off, animation sampled.
                    found.transform.rotation = rotation;
                    found.transform.position = position;
                    found.AIStateManager.enabled = false;
                    found.SetActiveCircle(false);
                    found.AnimationController.SampleAnimation();

                    m_characters.Add(found);
                    continue;
                }

                // 아니면 새로 만들어줌.
                Character character = MRUtil.CreateCharacter(data, position, rotation);
                // A new character also takes its forward direction from the marker, on top of the
                // rotation passed at creation.
                character.transform.forward = m_heroPositions[i].forward;
                character.AIStateManager.enabled = false;
                character.SetActiveCircle(false);
                character.AnimationController.SampleAnimation();
                m_characters.Add(character);
            }
        }

        prevCharacters.ForEach(rhs => rhs.Restore());

        // Tags are built only after every character is placed, because each tag's screen position
        // comes from the character's TopFXNode.
        m_characters.ForEach(rhs => CreateCharacterTag(rhs));

        // Needs m_hud, so CreateHUD must already have run. Both OnPostStart and the tutorial
        // callback make sure of that.
        UIElement userInfo = m_hud.FindChild("UserInfo");
        userInfo.DataBinder = Shared.Helper.SingleTon<UserData>.Instance.DataBinder;
               
        UIElement deckSlot = m_hud.FindChild("DeckSlot");
        // The HUD deck-slot element is bound to the first slot of the selected deck.
        deckSlot.DataBinder = characterDeckSlots[0].DataBinder;
        
    }

    public void Update()
    {
        SingleTon<ColosseumData>.Instance.UpdateLeftTime();
    }
	
    /// <summary>
    /// Returns true when the HUD was already cached or has just been opened through UIManager.
    /// Returns false when an existing "VillageHUD" object is adopted from the scene, which the
    /// tutorial callback uses to request game info.
    /// </summary>
    bool CreateHUD()
    {
        if (null != m_hud)
        {
            return true;
        }

        GameObject HUD = GameObject.Find("VillageHUD");
        if (null == HUD)
        {
            m_hud = UIManager.Instance.Open("VillageHUD", null, false);
            return true;
        }

        m_hud = HUD.GetComponent<UIRoot>();
        return false;
    }
    
    void OnDoneCreateAccountTutorial()
    {
        GlobalData.TutorialInfo = null;

        bool isCreated = CreateHUD();

        OpenCalendar();
        OpenNotice();

        ApplyDeck();

        GlobalData.OriginDeckUIDs = null;
        GlobalData.NewDeckUIDs = null;

        // Only an adopted HUD asks for game info here.
        if (false == isCreated)
        {
            UIVillageHUD hud = m_hud.GetComponent<UIVillageHUD>();
            hud.RequestGameInfo();
        }

        MRNetwork.ChatServer.Connect(null);
    }

    void OpenCalendar()
    {
        // Compares dates only. Example: last reward at 23:00 on the 10th and login at 00:10 on the
        // 11th gives different dates, so the calendar opens. Storing the login time and saving
        // keeps it shut for the rest of that day.
        if (LocalSaveData.Instance.lastAttendanceRewardTime.Date < SingleTon<MRTimer>.Instance.LoginTime.Date)
        {
            UIManager.Instance.Open("CalendarFrame", null, true);
            LocalSaveData.Instance.lastAttendanceRewardTime = SingleTon<MRTimer>.Instance.LoginTime;
            LocalSaveData.Save();
        }
    }

    void OpenNotice()
    {
        // The flag is set before the frame opens, so the notice opens only once while the
        // GlobalData flag stays true.
        if (false == GlobalData.IsViewNotice)
        {
            GlobalData.IsViewNotice = true;
            UIManager.Instance.Open("NoticeFrame", null, true);
        }
    }

    void ClearNameTag()
    {
        foreach (var tag in m_nameTags)
        {
            tag.Restore();
        }
        m_nameTags.Clear();
    }

    void CreateCharacterTag(Character character)
    {
        // The tag is placed at the UI position of the character's TopFXNode, as a non-scaled root
        // bound to the character property's binder.
        Vector3 position = ScreenDevice.World3DPosToUIPos(character.TopFXNode.position);
        UIRoot root = UIManager.Instance.CreateUI("CharacterTag", GUINodeType.NonScaled);
        root.transform.position = position;
        root.DataBinder = character.Property.DataBinder;
        m_nameTags.Add(root);
    }
    
    void OpenRewardMessageBox()
    {
        // String 424 is used as the format string, with the unit name and 25 or 40 as the
        // arguments.
        string key = "";
        StringTable.GetProperty(424, ref key);

        // Each dynamic box is pushed 50 further back in z, starting at -3000: -3000, -3050, -3100
        // and so on.
        float z = -3000f;
        if (null != PlayData.NewCardmon25)
        {
            foreach (short cardmonID in PlayData.NewCardmon25)
            {
                CardmonProperty property = CardmonTable.GetProperty(cardmonID);
                string name = "";
                StringTable.GetProperty(property.nameID, ref name);

                string message = string.Format(key, name, 25);

                UIRoot root = UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_Dynamic", 0, 0, 21, null, null);
                root.FindChild<UnityTextBox>("Message").Text = message;
                Vector3 position = root.transform.position;
                position.z = z;
                z -= 50;
                root.transform.position = position;
            }
            // Each queue is set to null after its boxes open, so the same rewards are not shown
            // twice.
            PlayData.NewCardmon25 = null;
        }

        if (null != PlayData.NewCardmon40)
        {
            foreach (short cardmonID in PlayData.NewCardmon40)
            {
                CardmonProperty property = CardmonTable.GetProperty(cardmonID);
                string name = "";
                StringTable.GetProperty(property.nameID, ref name);

                string message = string.Format(key, name, 40);

                UIRoot root = UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_Dynamic", 0, 0, 21, null, null);
                root.FindChild<UnityTextBox>("Message").Text = message;
                Vector3 position = root.transform.position;
                position.z = z;
                z -= 50;
                root.transform.position = position;
            }
            PlayData.NewCardmon40 = null;
        }

        if (null != PlayData.NewCharacter25)
        {
            foreach (short characterID in PlayData.NewCharacter25)
            {
                CharacterProperty property = CharacterTable.GetProperty(characterID);
                string name = "";
                StringTable.GetProperty(property.nameID, ref name);

                string message = string.Format(key, name, 25);

                UIRoot root = UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_Dynamic", 0, 0, 21, null, null);
                root.FindChild<UnityTextBox>("Message").Text = message;
                Vector3 position = root.transform.position;
                position.z = z;
                z -= 50;
                root.transform.position = position;
            }
            PlayData.NewCharacter25 = null;
        }

        if (null != PlayData.NewCharacter40)
        {
            foreach (short characterID in PlayData.NewCharacter40)
            {
                CharacterProperty property = CharacterTable.GetProperty(characterID);
                string name = "";
                StringTable.GetProperty(property.nameID, ref name);

                string message = string.Format(key, name, 40);

                UIRoot root = UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_Dynamic", 0, 0, 21, null, null);
                root.FindChild<UnityTextBox>("Message").Text = message;
                Vector3 position = root.transform.position;
                position.z = z;
                z -= 50;
                root.transform.position = position;
            }
            PlayData.NewCharacter40 = null;
        }

        // Once-reward IDs 1 and 4 get their own boxes (text 479 and 480) and are removed. Any IDs
        // still left then produce one generic box with text 437, and the set is cleared.
        if (PlayData.StageOnceReward.Contains(1))
        {
            UIRoot root = UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_Dynamic", 0, 0, 21, null, null);
            root.FindChild<UnityTextBox>("Message").SetTextID(479);
            PlayData.StageOnceReward.Remove(1);
        }

        if (PlayData.StageOnceReward.Contains(4))
        {
            UIRoot root = UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_Dynamic", 0, 0, 21, null, null);
            root.FindChild<UnityTextBox>("Message").SetTextID(480);
            PlayData.StageOnceReward.Remove(4);
        }

        if (0 < PlayData.StageOnceReward.Count)
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 437, 21, null, null);
        }
        PlayData.StageOnceReward.Clear();

        if (false == Shared.Helper.SingleTon<UserData>.Instance.IsReview)
        {
            // Asks for a review only when the user has not reviewed, the review stage is cleared
            // and fewer than three prompts were shown. Each prompt increments the count and saves
            // it, which caps the prompt at three.
            if (Shared.Helper.SingleTon<Chapters>.Instance.IsClear(MRSettingTable.ReviewStage))
            {
                if (3 > LocalSaveData.Instance.reviewCount)
                {
                    UIRoot root = UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 466, 0, 0, OpenReviewPage, null);
                    Vector3 position = root.transform.position;
                    position.z = z;
                    z -= 50;
                    root.transform.position = position;
                    LocalSaveData.Instance.reviewCount++;
                    LocalSaveData.Save();
                }
            }
        }
    }

    /// <summary>
    /// The Yes button sends a review packet to the game server.
    /// </summary>
    void OpenReviewPage(UIElement button, DataBinder dataBinder)
    {
        MRNetwork.GameServer.Enqueue(new PKT_MR_CS_REVIEW());
    }
}
