/*
 * Runs a transcendence screen that follows the reinforce flow with a narrower material list and no
 * confirmation step. OnEnableUI binds the target from GlobalData.SelectedActorData, builds the
 * list of eligible materials and asks the server for the reinforce list, and the reply fills the
 * price. Picking an item swaps it into the material slot, and OnReinforce sends the packet at
 * once. The reply opens the animation and registers Result, which copies the new level, always
 * shows the result frame, and either closes the screen at level 10 or higher or looks up the price
 * again.
 */
using System;
using System.Collections.Generic;
using Shared;
using Shared.Data;
using Shared.Helper;
using MR;
using SharedEngine.UI;
using SharedEngine;
using SharedEngine.Command;

public class UITranscendence : SharedEngine.States.StateEventScript
{
    private UIRoot m_uiRoot;
    private ListBox m_itemListBox;
    private RenderActorUpdater m_renderActorUpdater;

    private ActorData m_selectedItem;
    private Canvas m_selectedItemCanvas;
    private ActorData m_materialItem;
    private Canvas m_materialItemCanvas;

    private DataBinderList m_itemDatas;
    private DataBinder m_dataBinder;

    private DataSource<int> m_price = new DataSource<int>(0);
    /// <summary>
    /// Undiscounted table price, sent as consumptionGold; m_price holds the VIP-discounted value
    /// used for the affordability check.
    /// </summary>
    private int m_originalPrice;

    /// <summary>
    /// List index the current material was removed from, used to reinsert it on the next pick; -1
    /// before any pick.
    /// </summary>
    private int m_prevIdx = -1;

    private BuyType m_reinforceBuyType;

    private CoroutineCommand m_resultCommand;

    /// <summary>
    /// Built once and reused; it publishes only the price, under PriceNumber.
    /// </summary>
    private DataBinder DataBinder
    {
        get
        {
            if (null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator<int>($"PriceNumber", m_price.Delegator);
            }

            return m_dataBinder;
        }
    }

    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_itemListBox = m_uiRoot.FindChild<ListBox>("Items");
        m_selectedItemCanvas = m_uiRoot.FindChild<Canvas>("SelectedItem");
        m_materialItemCanvas = m_uiRoot.FindChild<Canvas>("MaterialItem");
    }

    /// <summary>
    /// m_selectedItem must be set before GetItemDatas branches on its ActorType and before the
    /// server reply runs UpdateReinforceData.
    /// </summary>
    public override void OnEnableUI()
    {
        m_renderActorUpdater = new RenderActorUpdater(m_itemListBox);

        m_materialItem = null;
        m_materialItemCanvas.DataBinder = null;

        m_selectedItem = GlobalData.SelectedActorData;
        m_selectedItemCanvas.DataBinder = m_selectedItem.DataBinder;

        m_uiRoot.DataBinder = DataBinder;

        m_itemDatas = GetItemDatas();

        m_itemListBox.DataBinder = m_itemDatas.SelfDataBinder;
        m_itemListBox.SelectedCallback = OnSelectedItem;

        ResetDatas();

        // The price stays at its last value until this request is answered and the callback runs.
        MRNetwork.GameServer.Enqueue(new PKT_MR_CS_REINFORCE_LIST(), () =>
        {
            UpdateReinforceData();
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
        // With the updater cleared, Update returns early from here on.
        m_renderActorUpdater = null;

        UIManager.Instance.Close(name);
    }

    public void Update()
    {
        if (null == m_renderActorUpdater) {
            return;
        }

        m_renderActorUpdater.Update(null == m_materialItem ? m_selectedItem : m_selectedItem, m_materialItem);
    }

    /// <summary>
    /// Puts the previous material back at the index it came from, then removes the newly picked one
    /// and stores its index; no success rate is computed here.
    /// </summary>
    void OnSelectedItem(UIElement uiElement)
    {
        if (null != m_materialItem) {
            m_itemDatas.InsertData(m_prevIdx, m_materialItem.DataBinder);
        }

        m_materialItem = uiElement.DataBinder.Get<ActorData>("Self");
        m_materialItemCanvas.DataBinder = m_materialItem.DataBinder;

        m_prevIdx = m_itemDatas.RemoveData(m_materialItem.DataBinder);
        
        if (null != m_renderActorUpdater) {
            m_renderActorUpdater.Reset();
        }
    }

    /// <summary>
    /// Uses the same grade and level lookup as the reinforce screen; example: buyPrice 2000 with a
    /// VIP rate of 5 gives a discount of 100 and a price of 1900.
    /// </summary>
    void UpdateReinforceData()
    {
        MR.Reinforce reinforce = Array.Find(GlobalData.Reinforces, rhs => (int)rhs.grade == m_selectedItem.Grade && rhs.curReinforceLevel == m_selectedItem.ReinforceLevel);

        int reinforceRate = SingleTon<VIPDatas>.Instance.GetReinforceGoldRate();

        if (0 != reinforceRate)
        {
            float vipUpdatedPrice = reinforce.buyPrice / 100.0f * reinforceRate;

            m_price.Data = reinforce.buyPrice - (int)vipUpdatedPrice;
        }
        else
        {
            m_price.Data = reinforce.buyPrice;
        }

        m_reinforceBuyType = reinforce.buyType;

        m_originalPrice = reinforce.buyPrice;
    }

    void ResetDatas()
    {
        m_materialItem = null;
        m_materialItemCanvas.DataBinder = null;
    }

    /// <summary>
    /// Starts from the whole inventory of the target's type and keeps only items that could serve
    /// as material; other actor types yield null.
    /// </summary>
    DataBinderList GetItemDatas()
    {
        if (ActorType.Character == m_selectedItem.ActorType)
        {
            var characterItemDatas = new List<CharacterData>();

            SingleTon<UserData>.Instance.CharacterInven.GetItems(ref characterItemDatas);

            // Removing the target by UID keeps it from being offered as its own material.
            var characterData = characterItemDatas.Find(rhs => { return rhs.UID == m_selectedItem.UID; });
            characterItemDatas.Remove(characterData);

            // Characters qualify only with the target's exact ItemID.
            characterItemDatas.RemoveAll(rhs => { return rhs.ItemID != m_selectedItem.ItemID; });
            // -1 marks an item that is neither in a PartTime slot nor in a deck slot; any other
            // value drops it.
            characterItemDatas.RemoveAll(rhs => { return -1 != rhs.RegisteredPartTimeIndex; });
            characterItemDatas.RemoveAll(rhs => { return -1 != rhs.RegisteredSlotIdx; });

            var itemDatas = new DataBinderList("Items");

            foreach (var x in characterItemDatas)
            {
                itemDatas.AddData(x.DataBinder);
            }

            return itemDatas;
        }
        else if (ActorType.Cardmon == m_selectedItem.ActorType)
        {
            var cardmonItemDatas = new List<CardmonData>();

            SingleTon<UserData>.Instance.CardmonInven.GetItems(ref cardmonItemDatas);

            var cardmonData = cardmonItemDatas.Find(rhs => { return rhs.UID == m_selectedItem.UID; });
            cardmonItemDatas.Remove(cardmonData);

            // Cardmons also qualify when their TransformID equals the target's ItemID.
            cardmonItemDatas.RemoveAll(rhs => { return rhs.ItemID != m_selectedItem.ItemID && rhs.TransformID != m_selectedItem.ItemID; });
            cardmonItemDatas.RemoveAll(rhs => { return -1 != rhs.RegisteredPartTimeIndex; });
            cardmonItemDatas.RemoveAll(rhs => { return -1 != rhs.RegisteredSlotIdx; });

            var itemDatas = new DataBinderList("Items");

            foreach (var x in cardmonItemDatas)
            {
                itemDatas.AddData(x.DataBinder);
            }

            return itemDatas;
        }

        return null;
    }

    /// <summary>
    /// Sends the packet directly once a material is set and the discounted price is affordable;
    /// Result re-enables the back button when it ends.
    /// </summary>
    public void OnReinforce()
    {
        if (null == m_materialItem)
        {
            return;
        }

        if (false == MRUtil.IsEnoughItem(m_reinforceBuyType, m_price.Data)) {
            return;
        }

        var reinforce = new PKT_MR_CS_REINFORCE();
        reinforce.itemType = MRUtil.GetItemTypeFromActorType(m_selectedItem.ActorType);
        reinforce.itemUID = m_selectedItem.UID;
        reinforce.itemID = (Int16)m_selectedItem.OriginalID;
        reinforce.materialItemUID = m_materialItem.UID;
        reinforce.materialItemID = (Int16)m_materialItem.OriginalID;
        // The server receives the undiscounted price, not m_price.
        reinforce.consumptionGold = m_originalPrice;

        MRNetwork.GameServer.Enqueue(reinforce, () =>
        {
            // The material slot is cleared as soon as the server replies, before the animation
            // opens.
            ResetDatas();

            GlobalData.AniUIType = AnimationUIType.Reinforce;
            UIManager.Instance.Open("AnimationFrame", null, true);

            m_resultCommand = SingleTon<CoroutineManager>.Instance.Register(Result(), SharedEngine.Timer.TimerType.Unity, true);
        });
    }

    /// <summary>
    /// Waits 2.5 seconds for the animation, opens WhiteFrame, waits 0.2 seconds, and copies only
    /// the new level from MRResult before showing the result.
    /// </summary>
    System.Collections.Generic.IEnumerator<CoroutinePhase> Result()
    {
        yield return Suspend.Do(2.5f);

        SharedEngine.UI.UIManager.Instance.Open("WhiteFrame", null, false);

        yield return Suspend.Do(0.2f);

        m_selectedItem.ReinforceLevel = MRResult.ReinforceLevel;

        OpenResult();

        m_resultCommand = null;

        GlobalData.IsAbleBackButton = true;
    }

    /// <summary>
    /// Opens the same result frame and sound for any outcome; level 10 or more closes the screen,
    /// otherwise the price for the new level is looked up again.
    /// </summary>
    private void OpenResult()
    {
        SharedEngine.UI.UIManager.Instance.Open("TranscendenceResultFrame", null, true);
        SoundPlayer.Instance.Play("sfx_success");

        if (10 <= m_selectedItem.ReinforceLevel)
        {
            CloseSelf();
            return;
        }
        else
        {
            UpdateReinforceData();
        }
    }
}
