/*
 * Wraps one shop entry for UI binding. The constructor first registers every data source on the
 * binder under a fixed key. It then fills them from the entry: count and price come straight from
 * it, icon and name image come from ShopTable by entry ID, and the price-type icon and name ID
 * come from the item type mapped from the buy type. The displayed count can later be raised by
 * SetVIPItemAddCount without touching the entry.
 */
using MR;
using Shared.Data;
using SharedEngine.UI;

public class ShopItem
{
    public ShopItem(Shop data)
    {
        m_dataBinder.SetDelegator("ItemCountNumber", m_itemCount.Delegator);
        m_dataBinder.SetDelegator("NameID", m_nameID.Delegator);
        m_dataBinder.SetDelegator("PriceNumber", m_price.Delegator);
        m_dataBinder.SetDelegator("ItemIcon", m_icon.Delegator);
        m_dataBinder.SetDelegator("PriceType", m_priceTypeImage.Delegator);
        m_dataBinder.SetDelegator("NameImage", m_nameImage.Delegator);
        m_dataBinder.SetDelegator("Self", m_self.Delegator);

        m_data = data;

        m_itemCount.Data = data.itemCount;
        // The base count is kept apart from m_itemCount, so each VIP call adds to the original
        // value and not to an already raised one.
        m_originalItemCount = data.itemCount;
        m_price.Data = data.buyPrice;
        m_icon.Data = ShopTable.GetIcon(data.id);
        m_nameImage.Data = ShopTable.GetNameImage(data.id);

        ItemType itemType = MRUtil.GetItemTypeFromBuyType(data.buyType); 

        m_priceTypeImage.Data = MRUtil.GetItemIcon(itemType, 0);
        m_nameID.Data = MRUtil.GetNameID(itemType, 0);

        m_self.Data = this;
    }

    public DataBinder DataBinder { get { return m_dataBinder; } }
    public Shop Property { get { return m_data; } }
    public ItemType ItemType { get { return m_data.itemType; } }
    /// <summary>
    /// Returns the entry's own count, not the VIP-raised count held in m_itemCount.
    /// </summary>
    public int ItemCount { get { return m_data.itemCount; } }
    public BuyType BuyType { get { return m_data.buyType; } }

    /// <summary>
    /// 해당 아이템 구매 갯수 추가. 
    /// 마지막 아이템 구매 정보에서 추가할 량만 추가해주면 됨.
    /// </summary>
    /// <param name="value">증가량</param>
    public void SetVIPItemAddCount(int value, bool isNotify = false)
    {
        // The value replaces the previous bonus instead of adding to it. With a base of 10,
        // calling with 3 and then with 5 shows 15, not 18.
        m_vipItemAddCount = value;
        m_itemCount.Data = m_originalItemCount + m_vipItemAddCount;

        if (isNotify)
        {
            // Only when isNotify is set is the binder's own delegator notified. Otherwise the new
            // count is stored without a notification from here.
            m_dataBinder.SelfDelegator.Notify();
        }
    }

    private int m_originalItemCount;
    private int m_vipItemAddCount;
    private MR.Shop m_data;
    private DataBinder m_dataBinder = new DataBinder();
    private DataSource<int> m_itemCount = new DataSource<int>(0);
    private DataSource<int> m_nameID = new DataSource<int>(0);
    private DataSource<int> m_price = new DataSource<int>(0);
    private DataSource<ImageCompositor> m_icon = new DataSource<ImageCompositor>(null);
    private DataSource<ImageCompositor> m_priceTypeImage = new DataSource<ImageCompositor>(null);
    private DataSource<ImageCompositor> m_nameImage = new DataSource<ImageCompositor>(null);
    private DataSource<ShopItem> m_self = new DataSource<ShopItem>(null);
}
