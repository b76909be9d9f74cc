/*
 * Runs the item composition screen. The actor in GlobalData.SelectedActorData is the base, and the
 * player fills two material slots from a list box of inventory entries. OnEnableUI resets the
 * slots, builds the list and requests composition info to set the price. OnSelectedItem and
 * OnCancelItem move entries between the list and the slots, remembering each list position.
 * OnComposition sends the base and both materials; its callback shows the result actor, opens the
 * animation frame and starts Result, which opens the result frame and closes this one.
 */
using Shared.Data;
using Shared.Helper;
using SharedEngine.States;
using SharedEngine.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;


public class UIComposition : StateEventScript
{
  private const int MaterialCnt = 2;

  /// <summary>
  /// List positions the two slot entries were taken from, so a cancel can put each entry back in
  /// place; both are reset to -1 on enable.
  /// </summary>
  private int[] m_prevIdx = new int[]{-1,-1};
  private ActorData[] m_materialItems = new ActorData[2];
  private Canvas[] m_materialItemUIs = new Canvas[2];
  private UIRoot m_uiRoot;

  private ListBox m_itemListBox;

  private ActorData m_selectedItem;
  private Canvas  m_selectedItemCanvas;
  private DataBinderList m_itemDatas;
  private DataBinder m_resultDataBinder;
  private DataSource<int> m_price = new DataSource<int>(0, name:"PriceNumber");
  private MR.Composition m_compositionInfo;

  private RenderActorUpdater m_renderActorUpdater;
  private SharedEngine.Command.CoroutineCommand m_resultCommand;

  public void Awake()
  {
    m_uiRoot = gameObject.GetComponent<UIRoot>();
    m_itemListBox = m_uiRoot.FindChild<ListBox>("Items");
    m_selectedItemCanvas = m_uiRoot.FindChild<Canvas>("SelectedItem");

    m_itemListBox.SelectedCallback = OnSelectedItem;

    var buttons = new List<Button>();
    m_uiRoot.FindChildren<Button>("MaterialItem", ref buttons);

    // The arrays have a fixed length of 2, so at most two MaterialItem buttons can be handled
    // here.
    for (int i = 0; i < buttons.Count; ++i)
    {
      m_materialItemUIs[i] = buttons[i].FindChild<Canvas>("MaterialItemData");
      buttons[i].ButtonCallback = OnCancelItem;
    }
  }

  public override void OnEnableUI()
  {
    m_uiRoot.DataBinder = m_price.SelfDataBinder;
    // Turns Update back on, since OnComposition's callback switches it off.
    enabled = true;

    for (int i = 0; i < MaterialCnt; ++i)
    {
      m_prevIdx[i] = -1;
      m_materialItems[i] = null;
      m_materialItemUIs[i].DataBinder = null;
    }

    m_selectedItem = GlobalData.SelectedActorData;
    m_selectedItemCanvas.DataBinder = m_selectedItem.DataBinder;

    m_itemDatas = GetItemDatas();
    m_itemListBox.DataBinder = m_itemDatas.SelfDataBinder;

    m_renderActorUpdater = new RenderActorUpdater(m_itemListBox);

    MRNetwork.GameServer.Enqueue(
      new PKT_MR_CS_COMPOSITION_LIST(),
      () =>
      {
        MR.ItemType itemType = MRUtil.GetItemTypeFromActorType(m_selectedItem.ActorType);
        // The composition entry is matched by item type and current grade. Its buyPrice becomes
        // the shown price, which OnComposition later checks and sends.
        m_compositionInfo = Array.Find(GlobalData.Compositions,
                                       rhs => rhs.itemType == itemType &&
                                       (int)rhs.curGrade == m_selectedItem.Grade);
        m_price.Data = m_compositionInfo.buyPrice;
      });
  }

  public override void OnDisableUI()
  {
  }

  public override void OnFocus()
  {
  }

  public override void OnLostFocus()
  {
  }

  public void CloseSelf()
  {
    m_renderActorUpdater = null;
    UIManager.Instance.Close(name);
  }

  public void Update()
  {
    if (m_renderActorUpdater == null)
      return;

    // Runs each frame while the updater exists; CloseSelf drops the updater, so these updates
    // stop.
    m_renderActorUpdater.Update(m_selectedItem, m_materialItems);
  }

  private void OnSelectedItem(UIElement uiElement)
  {
    ActorData selectedItemData = uiElement.DataBinder.Get<ActorData>("Self");

    // Fills the first empty slot, and when both slots are full the selection is ignored. The list
    // index returned by the removal is kept for OnCancelItem.
    for (int i = 0; i < m_materialItems.Length; ++i)
    {
      if (m_materialItems[i] == null)
      {
        m_materialItemUIs[i].DataBinder = selectedItemData.DataBinder;
        m_materialItems[i] = selectedItemData;
        m_prevIdx[i] = m_itemDatas.RemoveData(selectedItemData.DataBinder, isNotify: true);
        return;
      }
    }
  }

  private void OnCancelItem(UIElement button, DataBinder dataBinder = null)
  {
    Canvas canvas = button.FindChild<Canvas>("MaterialItemData");

    if (canvas.DataBinder == null)
      return;

    ActorData itemData = canvas.DataBinder.Get<ActorData>("Self");

    for (int i = 0; i < m_materialItems.Length; ++i)
    {
      // Matches the slot by reference and reinserts the entry at its saved index, so an item taken
      // from position 3 goes back to position 3.
      if (itemData == m_materialItems[i])
      {
        m_materialItemUIs[i].DataBinder = null;
        m_materialItems[i] = null;
        m_itemDatas.InsertData(m_prevIdx[i], itemData.DataBinder, isNotify: true);
        return;
      }   
    }
  }
 
  public void OnComposition()
  {
    // Needs both materials, and then enough of buyType to cover buyPrice, before any packet is
    // built.
    if (m_materialItems[0] == null || m_materialItems[1] == null)
      return;

    if (true == MRUtil.IsEnoughItem(m_compositionInfo.buyType,
                                    m_compositionInfo.buyPrice))
    {
      PKT_MR_CS_COMPOSITION packet = new PKT_MR_CS_COMPOSITION();

      packet.itemType = MRUtil.GetItemTypeFromActorType(m_selectedItem.ActorType);
      packet.curGrade = (MR.Grade)m_selectedItem.Grade;
      packet.consumptionGold = m_price.Data;

      MR.Composition compositionTable = Array.Find(GlobalData.Compositions,
                                                   rhs => rhs.itemType == packet.itemType
                                                          && (int)rhs.curGrade == m_selectedItem.Grade);
      // The item count comes from a fresh lookup of the same composition entry, while the gold
      // comes from the displayed price.
      packet.itemCount = compositionTable.reqMaterialCount;

      // The ID list and the UID list share one order: the base item first, then material 0, then
      // material 1.
      packet.itemIDList.Add((Int16)m_selectedItem.OriginalID);
      packet.itemIDList.Add((Int16)m_materialItems[0].OriginalID);
      packet.itemIDList.Add((Int16)m_materialItems[1].OriginalID);

      packet.itemUIDList.Add(m_selectedItem.UID);
      packet.itemUIDList.Add(m_materialItems[0].UID);
      packet.itemUIDList.Add(m_materialItems[1].UID);

      MRNetwork.GameServer.Enqueue(packet,
      () =>
      {
        // Disabling stops Update from driving render actors while the result actor is shown.
        enabled = false;
        m_resultDataBinder = MRResult.CompositionItem.DataBinder;
        SingleTon<RenderActorManager>.Instance.SetVisible(MRResult.CompositionItem);
        MRNetwork.ChatServer.SendGambleMsg(MRResult.CompositionItemType, MRResult.CompositionItem.ItemID);
        GlobalData.AniUIType = AnimationUIType.Composition;
        UIManager.Instance.Open("AnimationFrame", isNewLayer: true);
        m_resultCommand = Shared.Helper.SingleTon<SharedEngine.Command.CoroutineManager>.Instance.Register(Result(), SharedEngine.Timer.TimerType.Unity);
      });
    }
  }

  private DataBinderList GetItemDatas()
  {
    ActorData selectedActorData = GlobalData.SelectedActorData;

    List<ActorData> itemDatas = new List<ActorData>();

    DataBinderList dataBinder = null;
    if (ActorType.Character == selectedActorData.ActorType)
    {
      itemDatas.AddRange(SingleTon<UserData>.Instance.CharacterInven.ItemDatas.ToArray());
      // Removes every entry that matches the base's grade, has level 40 or more, sits in no deck
      // slot and is not held by PartTime. It then appends the base item itself before the binder
      // copy is made.
      itemDatas.RemoveAll(rhs => rhs.Grade == selectedActorData.Grade &&
                          rhs.Level >= 40 &&
                          -1 == rhs.RegisteredSlotIdx &&
                          false == SingleTon<PartTime>.Instance.Contanis(rhs.ActorType, rhs.UID));
      itemDatas.Add(m_selectedItem);

      dataBinder = SingleTon<UserData>.Instance.CharacterInven.CopyItemDataBinder(itemDatas.ToArray());
    }
    else if (ActorType.Cardmon == selectedActorData.ActorType)
    {
      itemDatas.AddRange(SingleTon<UserData>.Instance.CardmonInven.ItemDatas.ToArray());
      itemDatas.RemoveAll(rhs => rhs.Grade == selectedActorData.Grade &&
                          rhs.Level >= 40 &&
                          -1 == rhs.RegisteredSlotIdx &&
                          false == SingleTon<PartTime>.Instance.Contanis(rhs.ActorType, rhs.UID));
      itemDatas.Add(m_selectedItem);

      dataBinder = SingleTon<UserData>.Instance.CardmonInven.CopyItemDataBinder(itemDatas.ToArray());
    }

    return dataBinder;
  }

  private IEnumerator<SharedEngine.Command.CoroutinePhase> Result()
  {
    // Waits 2.5 s after the animation frame opens, then opens the white frame, and 0.2 s later
    // opens the result.
    yield return SharedEngine.Command.Suspend.Do(2.5f);

    UIManager.Instance.Open("WhiteFrame", isNewLayer:false);

    yield return SharedEngine.Command.Suspend.Do(0.2f);

    OpenResult();

    m_resultCommand = null;
  }

  private void OnResultClose(UIElement button, DataBinder dataBinder = null)
  {
    UIManager.Instance.Close("CompositionResult");
  }

  private void OpenResult()
  {
    UIRoot uiRoot = UIManager.Instance.Open("CompositionResult", isNewLayer: false);

    SoundPlayer.Instance.Play("sfx_success");

    Canvas canvas = uiRoot.FindChild<Canvas>("CharacterFrame");
    canvas.DataBinder = m_resultDataBinder;

    Button closeButton = uiRoot.FindChild<Button>("CloseButton");
    closeButton.ButtonCallback = OnResultClose;

    // This frame and the item info frame close only once the result frame is up; the result binder
    // is kept in m_resultDataBinder for the result canvas.
    CloseSelf();
    UIManager.Instance.Close("InvenItemInfoFrame");
  }
}
