/*
 * Runs the gold or item shop screen. It fills a list box from shop data, refreshing the list from
 * the game server first when its update time has passed, and opens a purchase popup for the chosen
 * entry. Buying checks the player's currency and item count, sends a purchase request, and after
 * the reply asks for a currency refresh for EP, BP or RP items. VIP bonus counts are applied to
 * the dia item entries on enable and on focus.
 */
using Shared;
using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;
using SharedEngine;
using SharedEngine.States;
using SharedEngine.UI;
using MR;

public class UIItemShop : StateEventScript 
{
    private ShopType m_shopType;
    private ListBox m_itemListBox;
    private ShopItem m_selectedItem;

    public void Awake()
    {
        UIRoot uiRoot = GetComponent<UIRoot>();
        m_itemListBox = uiRoot.FindChild<ListBox>("Items");
        m_itemListBox.SelectedCallback = OnSelected;
        // The shop type comes from the root object's name; a name containing neither text leaves
        // the default ShopType.
        if (uiRoot.name.Contains("GoldShop"))
        {
            m_shopType = ShopType.Gold;
        } 
        else if(uiRoot.name.Contains("ItemShop"))
        {
            m_shopType = ShopType.Item;
        }
    }

    public override void OnEnableUI()
    {
        // Runs either at once or after the shop list reply, so the list binds only to current
        // data.
        System.Action nextAction = ()=>
        {
            UpdateVIPItemAddCount();
            m_itemListBox.DataBinder = ShopItems.Instance.GetDataBinder(m_shopType);
        };
        if (MRUpdateTime.Instance[InfoType.ShopList].IsOverTime())
        {
            MRNetwork.GameServer.Enqueue(new PKT_MR_CS_SHOP_LIST(), nextAction);
        }
        else
        {
            nextAction();
        }
    }

    public override void OnDisableUI()
    {
        
    }

    public override void OnFocus()
    {
        UpdateVIPItemAddCount();
    }

    public override void OnLostFocus()
    {

    }

    public void CloseSelf()
    {
        UIManager.Instance.CloseLastLayer();
    }

    private void OnSelected(UIElement element)
    {
        // Players not allowed into the item shop get a join prompt instead of the popup.
        if (GuestLeadMode.Allow !=
            MRSettingTable.IsAllow(AllowContents.ItemShop))
        {
            UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 340, 0, MRUtil.RequestJoin);
            return;
        }
        // Kept for OnBuy, which reads the price and the item from it; the popup and the buy button
        // share the row's DataBinder.
        m_selectedItem = element.DataBinder.Get<ShopItem>("Self");
        UIRoot uiRoot = UIManager.Instance.Open("ShopItemBuyPopUp");

        var itemCanvas = uiRoot.FindChild<Canvas>("ItemInfo");
        itemCanvas.DataBinder = element.DataBinder;

        var button = uiRoot.FindChild<Button>("BuyButton");
        button.ButtonCallback = OnBuy;
        button.DataBinder = element.DataBinder;

        button = uiRoot.FindChild<Button>("CloseButton");
        button.ButtonCallback = UIManager.Instance.CloseLastLayer;
    }

    private void OnBuy(UIElement uiElement, DataBinder dataBinder=null)
    {
        Shop item = m_selectedItem.Property;
        if (!MRUtil.IsEnoughItem(item.buyType, item.buyPrice))
        {
            UIManager.Instance.Close("ShopItemBuyPopUp");
            return;
        }
        int msgIndex = 0;
        // msgIndex receives the message to show when the count check fails.
        if (!UserData.IsValidItemCount(item.itemType, item.itemCount, out msgIndex))
        {
            UIManager.Instance.OpenInstantMessageBox(msgIndex);
            return;
        }
        MRNetwork.GameServer.Enqueue(new PKT_MR_CS_SHOP_BUY()
        {
            id = item.id,
            buyType = item.buyType,
            buyPrice = item.buyPrice,
            itemType = item.itemType,
            itemCount = item.itemCount
        }, delegate {
            // Runs after the buy reply: EP and BP share one refresh request, RP has its own, and
            // other types need none.
            switch (item.itemType)
            {
                case ItemType.EP:
                case ItemType.BP:
                    MRNetwork.GameServer.Enqueue(new PKT_MR_CS_UPDATE_EP_BP());
                    break;
                case ItemType.RP:
                    MRNetwork.GameServer.Enqueue(new PKT_MR_CS_UPDATE_RP());
                    break;
                default:
                    break;
            }
        }
        );
    }

    private void UpdateVIPItemAddCount()
    {
        int addCount = VIPDatas.Instance.GetShopItemAddCount();
        // Zero means no VIP bonus, so the shop data is left unchanged.
        if (addCount == 0)
        {
            return;
        }
        ShopItems.Instance.UpdateVIPItemAddCount((int)ShopItemType.DiaItem, addCount);
    }
}
