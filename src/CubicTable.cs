/*
 * Keeps a static registry of CubicProperty shop entries, paired one to one with a DataBinderList
 * named Items that bound UI reads. AddCubicProperties must run before AddCubicPackageItem, because
 * package items attach only to entries already present. Clear empties both collections together so
 * they stay in step.
 */
using Shared.Data;
using SharedEngine.NativeBinder;
using System.Collections.Generic;
using System.Xml.Serialization;


public class CubicTable
{
    private static List<CubicProperty> s_datas = new List<CubicProperty>();
    private static DataBinderList s_dataBinderList = new DataBinderList("Items");

    public static DataBinderList DataBinderList { get { return s_dataBinderList; } }

    public static void AddCubicProperties(MR.CubicPrice[] cubicPrices)
    {
        foreach (var item in cubicPrices)
        {
            // Only entries for the Shop purchase position are kept; others are skipped without
            // notice.
            if (MR.CubicPurchasePositionType.Shop == item.purchasePosition)
            {
                var binder = new CubicProperty(item);
                s_datas.Add(binder);
                s_dataBinderList.AddData(binder.DataBinder);
            }
        }
    }

    public static void AddCubicPackageItem(MR.CubicPurchasePackageItem[] packageItems)
    {
        foreach (var packageItem in packageItems)
        {
            // Package items whose cubicPriceID matches no registered entry are dropped without
            // notice.
            var prop = s_datas.Find(rhs => rhs.ID == packageItem.cubicPriceID);
            if (prop != null)
                prop.AddPackageItem(packageItem);
        }
    }

    public static CubicProperty GetProperty(int id)
    {
        // Returns the first match, or null after passing the failed check to Log.Error; the SKU
        // overload below works the same way.
        CubicProperty prop = s_datas.Find(rhs => rhs.ID == id);
        Shared.UnityDebug.Log.Error(null != prop, string.Format("(CubicPriceTable.GetProperty) ID : {0}이 없어요.", id));
        return prop;
    }

    public static CubicProperty GetProperty(string sku)
    {
        CubicProperty prop = s_datas.Find(rhs => rhs.ProductID == sku);
        Shared.UnityDebug.Log.Error(null != prop, string.Format("(CubicPriceTable.GetProperty) SKU : {0}이 없어요.", sku));
        return prop;
    }

    public static void SetCubicRate(byte ratio) 
    {
        // Applies the same ratio to every entry, and each entry rebuilds its count text. A byte
        // limits the ratio to 0 to 255.
        foreach (var item in s_datas)
            item.ItemRatio = ratio;
    }

    public static void Clear()
    {
        s_datas.Clear();
        s_dataBinderList.Clear();
    }
}
