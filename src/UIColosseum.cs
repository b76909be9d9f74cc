/*
 * Drives the colosseum screen around the player's deck. Awake caches child widgets and wires the
 * slot buttons, and OnEnableUI binds colosseum and user data and records the deck's actor UIDs in
 * GlobalData.OriginDeckUIDs. OnFocus makes the deck's actors visible, refreshes the element count,
 * passive icons and item-set icons, and then saves the deck. Public handlers open the ranking,
 * reward, battle start and deck editing flows. Only deck index 0 is read, and each deck view
 * addresses three passive buttons and three item-set buttons.
 */
using Shared.Data;
using Shared.Helper;
using SharedEngine.States;
using SharedEngine.UI;
using SharedEngine.Tables;
using System.Collections.Generic;
using UnityEngine;

public class UIColosseum : StateEventScript 
{
  /// <summary>
  /// Number of buttons per deck for passives and for item sets. With deck index 0, the button names
  /// run from 01 to 03.
  /// </summary>
  private const int MaxItemSetUICount = 3;

  private UIRoot m_uiRoot;
  private UnityTextBox m_nickname;
  private DynamicTextBox m_elementCount;
  private Canvas m_bpFrame;

  public void Awake()
  {
    m_uiRoot = gameObject.GetComponent<UIRoot>();
    m_nickname = m_uiRoot.FindChild<UnityTextBox>("Nickname");
    m_elementCount = m_uiRoot.FindChild<DynamicTextBox>("ElementCount");
    m_bpFrame = m_uiRoot.FindChild<Canvas>("BPFrame");

    var buttons = new List<Button>();
    m_uiRoot.FindChildren<Button>("Slot", ref buttons);
    // Each slot button's binder supplies the DeckSlot that OnTouchSlot reads under the key Self.
    buttons.ForEach(rhs => rhs.ButtonCallback = OnTouchSlot);
  }

  public override void OnEnableUI()
  {
    m_uiRoot.DataBinder = SingleTon<ColosseumData>.Instance.DataBinder;
    m_nickname.Text = SingleTon<UserData>.Instance.Nickname;
    m_bpFrame.DataBinder = SingleTon<UserData>.Instance.DataBinder;

    var deckViews = new List<Canvas>();
    m_uiRoot.FindChildren<Canvas>("DeckView", ref deckViews);
    deckViews.ForEach(rhs => rhs.DataBinder = SingleTon<UserData>.Instance.Deck.DataBinder);
    // This snapshot is taken only on enable, while SaveDeck writes the current UIDs to NewDeckUIDs
    // on every focus.
    GlobalData.OriginDeckUIDs = SingleTon<UserData>.Instance.Deck.GetDeckActorUIDs();

    var buffDescButtons = new List<Button>();
    m_uiRoot.FindChildren<Button>("ItemSet0", ref buffDescButtons);
    buffDescButtons.ForEach(rhs => rhs.ButtonCallback = OnOpenBuffDesc);

    // The list is reused for the Passive0 search, so it is emptied first.
    buffDescButtons.Clear();
    m_uiRoot.FindChildren<Button>("Passive0", ref buffDescButtons);
    buffDescButtons.ForEach(rhs => rhs.ButtonCallback = OnOpenBuffDesc);
  }

  public override void OnDisableUI()
  {
  }

  public override void OnFocus()
  {
    List<ActorData> actorDatas = SingleTon<UserData>.Instance.Deck.GetActorDatas();
    SingleTon<RenderActorManager>.Instance.SetVisible(actorDatas);

    UpdateElementCount();
    UpdatePassiveIcon();
    UpdateItemSet();

    // The deck is synced on every focus, not only when it changed.
    SaveDeck();
  }

  public override void OnLostFocus()
  {
  }

  public void ViewRanking()
  {
    // There are three outcomes. A closed colosseum shows a message. A ranking still within its
    // refresh time opens the frame at once. Otherwise the list is requested first, and its
    // callback marks the refresh time and then opens the frame.
    if (!SingleTon<ColosseumData>.Instance.IsOpen)
    {
      UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 513, 21);
      return;
    }

    if (!SingleTon<MRUpdateTime>.Instance[InfoType.ColosseumRanking].IsOverTime())
    {
      UIManager.Instance.Open("ColosseumRankingFrame", isNewLayer: true);
      return;
    }

    MRNetwork.GameServer.Enqueue(new PKT_MR_CS_PVP_EVENT_RANKING_LIST(),
                                 () =>
                                 {
                                   SingleTon<MRUpdateTime>.Instance[InfoType.ColosseumRanking].
                                                                    UpdateLastTime();
                                   UIManager.Instance.Open("ColosseumRankingFrame", isNewLayer: true);
                                 });
  }

  public void ViewReward()
  {
    UIManager.Instance.Open("ColosseumRewardFrame", isNewLayer: true);
  }

  public void StartBattle()
  {
    // The content permission check comes before the BP check. Only a player who is allowed in and
    // has at least 1 BP gets the confirmation whose yes button sends the battle start packet; with
    // 0 BP, the yes button opens the item shop.
    if (GuestLeadMode.Allow != MRSettingTable.IsAllow(AllowContents.DeckPvP))
    {
      UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 340, 0,
                                          new ButtonCallback(MRUtil.RequestJoin));
      return;
    }

    if (1 > SingleTon<UserData>.Instance.BP)
    {
      UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 323, 204,
                                             noButtonNameID: 14,
                                             okyes: OnOpenBPBuyShop,
                                             nocancel: null,
                                             itemData: null);
      return;
    }

    UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 516, 21,
                                           noButtonNameID: 14,
                                           okyes: StartColosseum,
                                           nocancel: null,
                                           itemData: null);
  }
  private void StartColosseum(UIElement button, DataBinder dataBinder)
  {
    MRNetwork.GameServer.Enqueue(new PKT_MR_CS_PVP_EVENT_BATTLE_START());
  }

  private void OnOpenBPBuyShop(UIElement uiElement, DataBinder dataBInder)
  {
    UIManager.Instance.Open("ItemShopFrame", isNewLayer: true);
  }

  public void CloseUI()
  {
    UIManager.Instance.CloseLastLayer();
  }

  private void SaveDeck()
  {
    GlobalData.NewDeckUIDs = SingleTon<UserData>.Instance.Deck.GetDeckActorUIDs();
    Shared.UnityDebug.Log.Error(0L != GlobalData.NewDeckUIDs[0], "캐릭터 0번 슬롯은 비워질수 없어 무언가 이상해.. 꼭 확인하기..!");
    Deck.Sync(syncLocal: false);
  }

  private void OnTouchSlot(UIElement button, DataBinder dataBinder)
  {
    // The chosen slot is stored globally before either frame opens. A filled slot opens its info
    // frame, and an empty one opens the inventory.
    DeckSlot deckSlot = dataBinder.Get<DeckSlot>("Self");
    GlobalData.SelectedDeckSlot = deckSlot;

    if (false == deckSlot.IsEmpty)
    {
      UIManager.Instance.Open("DeckSlotInfoFrame", isNewLayer: true);
    }
    else
    {
      UIManager.Instance.Open("DeckInvenFrame", isNewLayer: true);
    }
  }

  private void UpdateElementCount()
  {
    int count = SingleTon<UserData>.Instance.Deck.GetElementCount(SingleTon<ColosseumData>.
                                                                  Instance.Element,
                                                                  0);
    m_elementCount.SetText(count.ToString());
  }

  private void UpdatePassiveIcon()
  {
    const int deckIdx = 0;
    // With deckIdx 0, the loop covers character slots 0 to 2 and buttons Passive01 to Passive03;
    // another deckIdx would shift both by three.
    int passiveIdx = deckIdx * MaxItemSetUICount;
    Canvas deckView = m_uiRoot.FindChild<Canvas>("DeckView");

    for (int i = passiveIdx; i < passiveIdx + MaxItemSetUICount; ++i)
    {
      Button passiveButton = deckView.FindChild<Button>(string.Format("Passive{0:00}", i + 1));

      if (false == SingleTon<UserData>.Instance.Deck.CharacterSlots[i].IsEmpty)
      {
        CharacterData characterData = SingleTon<UserData>.Instance.Deck.CharacterSlots[i].ActorData
                                                              as CharacterData;

        // A passiveSkill of 0 is handled like an empty slot, leaving the button with no binder,
        // which OnOpenBuffDesc then ignores.
        if (0 != characterData.Property.passiveSkill)
        {
          BuffProperty buffProperty = BuffTable.GetProperty(characterData.Property.passiveSkill);
          // String parameters are registered here before binding, and again in OnOpenBuffDesc
          // before the description opens.
          buffProperty.RegisterStringParmeter();
          passiveButton.DataBinder = buffProperty.DataBinder;
        }
        else
        {
          passiveButton.DataBinder = null;
        }
      }
      else
      {
        passiveButton.DataBinder = null;
      }
    }
  }

  private void UpdateItemSet()
  {
    const int deckIdx = 0;
    var itemSetProperties = new List<ItemSetProperty>();
    List<string> buffIDs = new List<string>();
    List<int> characterIDs = SingleTon<UserData>.Instance.Deck.GetDeckCharacterIDs(deckIdx);

    List<int> cardmonIDs = SingleTon<UserData>.Instance.Deck.GetDeckCardmonIDs(deckIdx);

    // Gathers item-set candidates for every character and cardmon in deck 0, then keeps the buff
    // of each set whose IsSatisfied check passes against both ID lists.
    foreach (int characterID in characterIDs)
    {
      ItemSetTable.GetItemSetProperties(ActorType.Character, characterID, ref itemSetProperties);
    }

    foreach (int cardmonID in cardmonIDs)
    {
      ItemSetTable.GetItemSetProperties(ActorType.Cardmon, cardmonID, ref itemSetProperties);
    }

    foreach (var itemSetProperty in itemSetProperties)
    {
      if (true == itemSetProperty.IsSatisfied(characterIDs, cardmonIDs))
      {
        buffIDs.Add(itemSetProperty.buff);
      }
    }

    Canvas deckView = m_uiRoot.FindChild<Canvas>("DeckView");

    // When no set is satisfied, every ItemSet0 button under DeckView is unbound.
    if (0 == buffIDs.Count)
    {
      var itemSetViews = new List<Button>();

      deckView.FindChildren<Button>("ItemSet0", ref itemSetViews);
      itemSetViews.ForEach(rhs => rhs.DataBinder = null);
    }
    else
    {
      // At most three buffs are shown. Five satisfied sets fill ItemSet01 to ItemSet03. A single
      // satisfied set fills ItemSet01, and the second loop unbinds ItemSet02 and ItemSet03 so
      // buffs from an earlier focus do not stay.
      int showingCount = Mathf.Min(MaxItemSetUICount, buffIDs.Count);

      for (int i = 0; i < showingCount; ++i)
      {
        BuffProperty buffProperty = BuffTable.GetProperty(buffIDs[i]);

        int itemSetIdx = MaxItemSetUICount * deckIdx + i;
        var itemSetButton = deckView.FindChild<Button>(string.Format("ItemSet{0:00}", itemSetIdx + 1));
        itemSetButton.DataBinder = buffProperty.DataBinder;
      }

      for (int i = showingCount; i < MaxItemSetUICount; ++i)
      {
        int itemSetIdx = MaxItemSetUICount * deckIdx + i;
        var itemSetButton = deckView.FindChild<Button>(string.Format("ItemSet{0:00}", itemSetIdx + 1));
        itemSetButton.DataBinder = null;
      }
    }
  }

  private void OnOpenBuffDesc(UIElement uiElement, DataBinder dataBinder)
  {
    // Buttons without a buff binder (empty slot, no passive, unused item set) end here with no
    // message.
    if (dataBinder == null)
      return;

    BuffProperty buff = dataBinder.Get<BuffProperty>("Self");
    buff.RegisterStringParmeter();

    UIManager.Instance.OpenInstantMessageBox(buff.DescID, 0);
  }
}
