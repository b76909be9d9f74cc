/*
 * Wraps one MR.CubicPrice entry as a shop item whose display values are exposed through a
 * DataBinder under fixed names. The constructor copies the price fields into DataSource holders,
 * registers the bound ones, and builds the item-count text. Later changes to ItemRatio or the
 * arrival of a cubic package item rebuild that text through SetItemCountString. The count, point,
 * ratio and package-count holders are not registered on the binder and only feed that text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Shared.Data;
using SharedEngine.Game;
using SharedEngine.NativeBinder;
using SharedEngine.UI;
using UnityEngine;

public class CubicProperty
{
    private MR.CubicPrice m_cubicPrice;
    private DataBinder    m_dataBinder      = new DataBinder();
    private DataSource<int> m_itemCount     = new DataSource<int>(0);
    private DataSource<int> m_vipPoint      = new DataSource<int>(0);
    private DataSource<int> m_nameID        = new DataSource<int>(0);
    private DataSource<string>   m_price    = new DataSource<string>("");
    private DataSource<ImageCompositor> m_icon = new DataSource<ImageCompositor>(null);
    private DataSource<ImageCompositor> m_priceType = new DataSource<ImageCompositor>(null);
    private DataSource<CubicProperty> m_self = new DataSource<CubicProperty>(null);
    private DataSource<int> m_addItemRatio    = new DataSource<int>(0);
    private DataSource<string> m_itemCountString = new DataSource<string>("");
    private DataSource<int> m_packageCubicCount = new DataSource<int>(0);
    private List<MR.CubicPurchasePackageItem>  m_packageItems = new List<MR.CubicPurchasePackageItem>();

    public CubicProperty(MR.CubicPrice cubicPrice)
    {
        m_cubicPrice = cubicPrice;
        m_dataBinder.SetDelegator("ItemCountString", m_itemCountString.Delegator);
        m_dataBinder.SetDelegator("NameID", m_nameID.Delegator);
        m_dataBinder.SetDelegator("PriceString", m_price.Delegator);
        m_dataBinder.SetDelegator("ItemIcon", m_icon.Delegator);
        m_dataBinder.SetDelegator("PriceType", m_priceType.Delegator);
        m_dataBinder.SetDelegator("Self", m_self.Delegator);

        m_itemCount.Data = m_cubicPrice.addCubic;
        // GetOriginalCount maps the point amount to the base that the percentage in the count text
        // is measured against.
        m_vipPoint.Data = GetOriginalCount(m_cubicPrice.addVipPoint);
        m_price.Data = m_cubicPrice.price.ToString();
        // {0:00} pads the ID to two digits, so ID 3 retrieves mp_ui_shop_cubic03.
        m_icon.Data = AssetManager.ImageCompositor.Retrieve(string.Format("mp_ui_shop_cubic{0:00}", m_cubicPrice.cubicPriceID));

        // Only the iOS market gets its own price-type icon; every other market type falls through
        // to the same default icon.
        switch (CommonNativeBinder.Instance.MarketType)
        {
            case MarketType.iOS:        m_priceType.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_icon_pricetype_ios");           break;
            default:                    m_priceType.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_icon_pricetype_and");           break;
        }

        m_nameID.Data = MRUtil.GetNameID(MR.ItemType.Cubic, 0);
        // Self lets bound UI reach this object back through the binder.
        m_self.Data = this;

        // Runs last because it reads the count and point holders set above.
        SetItemCountString();
    }

    public MR.CubicPrice    CubicPrice      { get { return m_cubicPrice; } }
    public int              ID              { get { return m_cubicPrice.cubicPriceID; } }
    public ImageCompositor  Icon            { get { return m_icon.Data; } }
    public DataBinder       DataBinder      { get { return m_dataBinder; } }
    public string           ProductID       { get { return m_cubicPrice.productID; } }
    /// <summary>
    /// Reads addCubic directly, so it always matches the value given to m_itemCount in the
    /// constructor.
    /// </summary>
    public int              ItemCount       { get { return m_cubicPrice.addCubic; } }

    public int              ItemRatio       
    {
        get { return m_addItemRatio.Data; }
        set
        {
            m_addItemRatio.Data = value;
            // Setting the ratio rebuilds the whole count text at once.
            SetItemCountString();
        }
    }

    public int              PackageItemCount    { get { return m_packageItems.Count; } }
    /// <summary>
    /// Builds a new sorted list of package item IDs on each read; editing it leaves m_packageItems
    /// unchanged.
    /// </summary>
    public List<byte>       PackageItemList     { get { 
                                                    var list = new List<byte>();
                                                    foreach (var item in m_packageItems)
                                                        list.Add(item.packageItemID);
                                                    list.Sort();
                                                    return list;
                                                } }
    
    public void AddPackageItem(MR.CubicPurchasePackageItem packageItem)
    {
        m_packageItems.Add(packageItem);
        switch (packageItem.itemType)
        {
            case MR.ItemType.Cubic:
                // A Cubic package item replaces the package bonus rather than adding to it, so
                // with several only the last one's count shows. Items of other types are stored
                // but do not affect the text.
                m_packageCubicCount.Data = packageItem.itemCount;
                SetItemCountString();
                break;
            default:
                break;
        }
    }

    private void SetItemCountString()
    {
        StringBuilder sb = new StringBuilder();
        // When the count equals the mapped base, no percentage is shown. Otherwise the extra over
        // the base is shown as a percent of the base: addCubic 105 with base 100 gives 105
        // followed by (+5%).
        if (m_itemCount.Data == m_vipPoint.Data)
            sb.AppendFormat("{0}", m_itemCount.Data);
        else
        {
            int attachAmount = m_itemCount.Data - m_vipPoint.Data;
            float percent = (1.0f * attachAmount / m_vipPoint.Data) * 100;
            sb.AppendFormat("{0} #ffff00#(+{1:##}%)", m_itemCount.Data, percent);
        }

        if (0 < m_addItemRatio.Data)
            sb.AppendFormat("\\n#ffff00#Bonus +{0}", Mathf.CeilToInt(1.0f * m_itemCount.Data * m_addItemRatio.Data / 100));

        if(0 < m_packageCubicCount.Data)
            sb.AppendFormat("\\n#ffff00#Bonus +{0}", m_packageCubicCount.Data);
        
        m_itemCountString.Data = sb.ToString();
    }

    /// <summary>
    /// The listed amounts map to smaller base values, for example 320 to 300. Any other amount
    /// comes back unchanged, as do 10 and 50.
    /// </summary>
    private int GetOriginalCount(int itemCount)
    {
        switch (itemCount)
        {
            case 10:
                return 10;
            case 50:
                return 50;
            case 105:
                return 100;
            case 320:
                return 300;
            case 550:
                return 500;
            case 1200:
                return 1000;
            default:
                return itemCount;
        }
    }
}
