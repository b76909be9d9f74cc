/*
 * Drives the gem inventory screen. It binds the owned-gem list and the selected actor's gem
 * sockets, shows an inventory count, and turns button presses into confirmation boxes that enqueue
 * sell, equip, socket-purchase or extraction packets to the game server. The gem picked by Sell or
 * Equip is kept in m_selectedGemData, which the confirmation callbacks read later, so a selection
 * must come before them. A slot index is the gem type's numeric value minus one, and it indexes
 * both the actor's sockets and GlobalData.GemSocketPriceList. Most server callbacks refresh the
 * count text.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SharedEngine.UI;
using SharedEngine.States;

using Shared.Data;
using Shared.Helper;

public class UIGem : StateEventScript
{
    /// <summary>
    /// Text source exposed to the root binder as ItemCountString; UpdateItemCount writes it.
    /// </summary>
    private DataSource<string> m_itemCount = new DataSource<string>("", "ItemCountString");

    private UIRoot m_uiRoot;
    private Canvas m_gemFrame;
    private ListBox m_gemListBox;

    private ImageBox m_lock01;
    private ImageBox m_lock02;

    /// <summary>
    /// Written by OnSell and OnEquipment and read later by their confirmation callbacks and by
    /// RequestEquip and RequestSocketOpen.
    /// </summary>
    private GemData m_selectedGemData;
    
    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
        m_gemListBox = m_uiRoot.FindChild<ListBox>("Items");
        m_gemFrame = m_uiRoot.FindChild<Canvas>("Gems");
        m_lock01 = m_uiRoot.FindChild<ImageBox>("Lock01");
        m_lock02 = m_uiRoot.FindChild<ImageBox>("Lock02");
    }

    public void Start()
    {
        // Every GemSlot canvas has both extraction buttons hidden and their callbacks cleared, so
        // they start inert.
        List<Canvas> gemSlot = new List<Canvas>();
        m_gemFrame.FindChildren<Canvas>("GemSlot", ref gemSlot);
        Button extractionButton = null;
        for (int i = 0; i < gemSlot.Count; ++i)
        {
            extractionButton = gemSlot[i].FindChild<Button>("GoldExtration");
            extractionButton.IsActive = false;
            extractionButton.ButtonCallback = null;

            extractionButton = gemSlot[i].FindChild<Button>("CubicExtration");
            extractionButton.IsActive = false;
            extractionButton.ButtonCallback = null;
        }
    }

    public override void OnEnableUI()
    {
        // The root shows the count text, the list shows the user's gem inventory, and the gem
        // frame shows the selected actor's sockets.
        m_uiRoot.DataBinder = m_itemCount.SelfDataBinder;
        m_gemListBox.DataBinder = SingleTon<UserData>.Instance.GemInven.DataBinder;
        Gem gem = GlobalData.SelectedActorData.Gem;
        m_gemFrame.DataBinder = gem.DataBinder;

        MRNetwork.GameServer.Enqueue(new PKT_MR_CS_EXTRACT_GEM_LIST());

        UpdateItemCount();

        // A lock image covers sockets 1 and 2 while GetGemID returns -1 for them; slot 0 has no
        // lock image.
        m_lock01.IsActive = (gem.GetGemID(1) == -1);
        m_lock02.IsActive = (gem.GetGemID(2) == -1);

        // Only rows that have a binder get equip and sell callbacks, so empty rows do nothing when
        // pressed.
        foreach (UIElement child in m_gemListBox.Children)
        {
            if (child.DataBinder != null)
            {
                Button equipment = child.FindChild<Button>("EquipButton");
                equipment.ButtonCallback = OnEquipment;
                Button sell = child.FindChild<Button>("SellButton");
                sell.ButtonCallback = OnSell;
            }
        }

        MRNetwork.GameServer.Enqueue(new PKT_MR_CS_GET_GEM_SOCKET_PRICE());
    }

    public override void OnDisableUI() { }

    public override void OnFocus() { }

    public override void OnLostFocus() { }

    public void CloseSelf()
    {
        // Closes this screen by its own name rather than closing whatever layer is on top.
        UIManager.Instance.Close(name);
    }

    private void GoldExtration(UIElement uiElement, DataBinder dataBinder = null)
    {
        // A null binder means the socket holds no gem, so only an info log happens.
        if (dataBinder == null)
        {
            Shared.UnityDebug.Log.Info("잼을 착용하지 않았습니다.");
            return;
        }

        GemSocket gemSocket = dataBinder.Get<GemSocket>("GemSocket");
        GemProperty gemProperty = GemTable.GetProperty(gemSocket.GemID);
        // Takes the first extraction entry priced in gold whose grade equals the gem's grade.
        MR.ExtractGem extractGem = System.Array.Find(GlobalData.ExtractGems, (MR.ExtractGem rhs) => rhs.buyType == MR.BuyType.Gold && (int)rhs.grade == gemProperty.grade);

        string message = string.Empty;
        StringTable.GetPropertyNoParam(781, ref message);
        message = string.Format(message, extractGem.price);
        // With too little gold, the method returns before any confirmation box opens.
        if (false == MRUtil.IsEnoughItem(MR.BuyType.Gold, extractGem.price))
        {
            return;
        }

        UIRoot messageBox = UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo_01", titleID: 0, messageID: 0, yesButtonNameID: 21, noButtonNameID: 14, okyes : delegate(UIElement button, DataBinder binder)
            {
                ActorData actorData = GlobalData.SelectedActorData;
                // The packet identifies the owning actor and the gem and carries the buy type and
                // price of the matched entry; its completion refreshes the count.
                PKT_MR_CS_EXTRACT_GEM extractPacket = new PKT_MR_CS_EXTRACT_GEM();
                extractPacket.itemType = MRUtil.GetItemTypeFromActorType(actorData.ActorType);
                extractPacket.itemUID = actorData.UID;
                extractPacket.itemID = (short)actorData.ItemID;
                extractPacket.gemType = gemProperty.gemType;
                extractPacket.gemID = (short)gemProperty.id;
                extractPacket.buyType = MR.BuyType.Gold;
                extractPacket.price = extractGem.price;

                MRNetwork.GameServer.Enqueue(extractPacket, delegate()
                    {
                        UpdateItemCount();
                    });
            });
        // Set after opening, so the formatted price text replaces the box's own message, which
        // uses ID 0.
        messageBox.FindChild<UnityTextBox>("Message").Text = message;
    }

    /// <summary>
    /// Same flow as GoldExtration, except that it matches the Cubic-priced entry and checks the
    /// Cubic balance.
    /// </summary>
    private void CubicExtration(UIElement uiElement, DataBinder dataBinder = null)
    {
        if (dataBinder == null)
        {
            Shared.UnityDebug.Log.Info("잼을 착용하지 않았습니다.");
            return;
        }

        GemSocket gemSocket = dataBinder.Get<GemSocket>("GemSocket");
        GemProperty gemProperty = GemTable.GetProperty(gemSocket.GemID);
        MR.ExtractGem extractGem = System.Array.Find(GlobalData.ExtractGems, (MR.ExtractGem rhs) => rhs.buyType == MR.BuyType.Cubic && (int)rhs.grade == gemProperty.grade);
        
        string message = string.Empty;
        StringTable.GetPropertyNoParam(781, ref message);
        message = string.Format(message, extractGem.price);
        if (false == MRUtil.IsEnoughItem(MR.BuyType.Cubic, extractGem.price))
        {
            return;
        }
      
        UIRoot messageBox = UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo_01", titleID: 0, messageID: 0, yesButtonNameID: 21, noButtonNameID: 14, okyes: delegate(UIElement button, DataBinder binder)
            {
                ActorData actorData = GlobalData.SelectedActorData;
                PKT_MR_CS_EXTRACT_GEM extractPacket = new PKT_MR_CS_EXTRACT_GEM();
                extractPacket.itemType = MRUtil.GetItemTypeFromActorType(actorData.ActorType);
                extractPacket.itemUID = actorData.UID;
                extractPacket.itemID = (short)actorData.ItemID;
                extractPacket.gemType = gemProperty.gemType;
                extractPacket.gemID = (short)gemProperty.id;
                extractPacket.buyType = MR.BuyType.Cubic;
                extractPacket.price = extractGem.price;

                MRNetwork.GameServer.Enqueue(extractPacket, delegate()
                    {
                        UpdateItemCount();
                    });
            });
        messageBox.FindChild<UnityTextBox>("Message").Text = message;
    }

    private void OnSell(UIElement uiElement, DataBinder dataBinder = null)
    {
        m_selectedGemData = dataBinder.Get<GemData>("Self");
        int price = m_selectedGemData.SellPrice;

        // With a VIP grade, the displayed price gains SellGoldRate percent: for example, price 200
        // at rate 10 gives 200 / 100 * 10 = 20, so 220 is shown.
        if (SingleTon<UserData>.Instance.VipGrade != 0)
        {
            VIPData vipData = SingleTon<VIPDatas>.Instance.GetData(SingleTon<UserData>.Instance.VipGrade);

            float vipGoldCount = (price / 100f) * vipData.SellGoldRate;
            price += (int)vipGoldCount;
        }

        // The price is registered before the box opens so its message can use it.
        StringMap.RegisterString("price", price.ToString());
        UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", titleID: 0, messageID: 327, yesButtonNameID: 108, noButtonNameID: 14, okyes: delegate(UIElement sellButton, DataBinder sellDataBinder)
        {
            PKT_MR_CS_SELL protocol = new PKT_MR_CS_SELL();
            protocol.itemType = MR.ItemType.Gem;
            protocol.itemUID = m_selectedGemData.UID;
            protocol.itemID = (short)m_selectedGemData.ItemID;
            // The packet's sellGold comes from the gem's own SellPrice.
            protocol.sellGold = m_selectedGemData.SellPrice;

            MRNetwork.GameServer.Enqueue(protocol, () =>
                {
                    UpdateItemCount();
                });
        });
    }

    private void OnEquipment(UIElement uiElement, DataBinder dataBinder = null)
    {
        m_selectedGemData = dataBinder.Get<GemData>("Self");
        // The slot is the gem type's numeric value minus one: a type whose value is 1 uses slot 0,
        // and slot 0 indexes both the socket state and the price list.
        int gemSlot = (int)m_selectedGemData.GemType - 1;

        GemSocketState socketState = GlobalData.SelectedActorData.Gem.GetSocketState(gemSlot);
        switch (socketState)
        {
            // An unopened socket offers to buy it at the listed price, and RequestSocketOpen runs
            // on Yes.
            case GemSocketState.NotOpened:
                StringMap.RegisterString("gemname", GetGemNameByType(m_selectedGemData.GemType));
                StringMap.RegisterString("price", GlobalData.GemSocketPriceList[gemSlot].buyPrice.ToString());
                UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", titleID: 0, messageID: 129, yesButtonNameID: 215, noButtonNameID: 14, okyes: RequestSocketOpen);
                break;
            // An empty socket asks for confirmation to equip the selected gem.
            case GemSocketState.Empty:
                StringMap.RegisterString("gemname", GetGemNameByID(m_selectedGemData.ItemID));
                UIManager.Instance.OpenMessageBoxYesNo(
                    ("MessageBoxYesNo"), 
                    titleID: 0, messageID: 326, 
                    yesButtonNameID: 128, noButtonNameID: 14, 
                    okyes: RequestEquip);
                break;
            // Any unlisted state falls through to Equipped, naming the gem already in the slot
            // before a replace is confirmed.
            default :
            case GemSocketState.Equipped:
                int prevGemID = GlobalData.SelectedActorData.Gem.GetGemID(gemSlot);
                StringMap.RegisterString("gemname", GetGemNameByID(prevGemID));
                UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", titleID: 0, messageID: 377, yesButtonNameID: 128, noButtonNameID: 14, okyes : RequestEquip);
                break;
        }
    }

    private void RequestEquip(UIElement button, DataBinder dataBinder = null)
    {
        ActorData actorData = GlobalData.SelectedActorData;
        PKT_MR_CS_EQUIP_GEM equipGem = new PKT_MR_CS_EQUIP_GEM();
        // Cardmon actors are sent as the Cardmon item type and all other actor types as Character.
        equipGem.itemType = (actorData.ActorType == ActorType.Cardmon) ? MR.ItemType.Cardmon : MR.ItemType.Character;
        equipGem.itemUID = actorData.UID;
        equipGem.itemID = (short)actorData.OriginalID;
        equipGem.gemType = m_selectedGemData.GemType;
        equipGem.newGemUID = m_selectedGemData.UID;
        equipGem.newGemID = (short)m_selectedGemData.ItemID;

        MRNetwork.GameServer.Enqueue(equipGem, delegate()
            {
                UpdateItemCount();
            });
    }

    private void RequestSocketOpen(UIElement button, DataBinder dataBinder = null)
    {
        // Recomputes the slot from the stored selection, because the confirmation callback
        // receives no gem data.
        int gemSlot = (int)m_selectedGemData.GemType - 1;
        int price = GlobalData.GemSocketPriceList[gemSlot].buyPrice;
        MR.BuyType buyType = GlobalData.GemSocketPriceList[gemSlot].buyType;

        ActorData actorData = GlobalData.SelectedActorData;

        // Checks the gold balance against the listed price, and nothing is sent on a shortage.
        bool isEnoughItem = MRUtil.IsEnoughItem(MR.BuyType.Gold, price);
        if (false == isEnoughItem)
        {
            return;
        }

        PKT_MR_CS_BUY_GEM_SOCKET gemSocket = new PKT_MR_CS_BUY_GEM_SOCKET();
        gemSocket.itemType = (actorData.ActorType == ActorType.Cardmon) ? MR.ItemType.Cardmon : MR.ItemType.Character;
        gemSocket.itemUID = actorData.UID;
        gemSocket.itemID = (short)actorData.OriginalID;
        gemSocket.gemType = m_selectedGemData.GemType;
        gemSocket.buyType = GlobalData.GemSocketPriceList[gemSlot].buyType;
        gemSocket.buyPrice = GlobalData.GemSocketPriceList[gemSlot].buyPrice;
        MRNetwork.GameServer.Enqueue(gemSocket, delegate ()
            {
                // After the server replies, the lock image for the newly opened slot is hidden;
                // slot 0 has none.
                if (gemSlot == 1)
                {
                    m_lock01.IsActive = false;
                }
                else if (gemSlot == 2)
                {
                    m_lock02.IsActive = false;
                }
            });
    }

    private void UpdateItemCount()
    {
        // Shows the inventory count over a fixed 50, for example "12/50".
        m_itemCount.Data = string.Format("{0}/{1}", SingleTon<UserData>.Instance.GemInven.ItemCount, 50);
    }

    private string GetGemNameByType(MR.GemType gemType)
    {
        string name = string.Empty;
        // Any type other than the three listed returns an empty string.
        switch (gemType)
        {
            case MR.GemType.Triangle:
                StringTable.GetProperty(7020, ref name);
                break;
            case MR.GemType.Square:
                StringTable.GetProperty(7006, ref name);
                break;
            case MR.GemType.Circle:
                StringTable.GetProperty(7013, ref name);
                break;
        }

        return name;
    }

    private string GetGemNameByID(int id)
    {
        // The name comes from the gem table entry's NameID looked up in the string table.
        GemProperty gemProperty = GemTable.GetProperty(id);
        string name = string.Empty;
        StringTable.GetProperty(gemProperty.NameID, ref name);
        return name;
    }
}
