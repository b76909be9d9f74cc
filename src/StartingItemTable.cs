/*
 * Defines the starting items that can be bought before a battle, each with a price, icon and buff
 * name, in a static table that XML deserialization fills. Each row builds a DataBinder on first
 * access, so UI elements can bind its icon, price and the row itself.
 * StartingItemTable.GetProperty returns the row for a StartingItem value, or null if none matches.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SharedEngine.Game;
using SharedEngine.UI;
using Shared.Helper;
using Shared.Data;
using Shared.UnityDebug;

public class StartingItemProperty
{
    private DataBinder m_dataBinder = null;
    private DataSource<ImageCompositor> m_icon = new DataSource<ImageCompositor>(null);
    /// <summary>
    /// The price is kept in a CryptoInt, and the Price property reads and writes through it, so the
    /// serializer and the binder use the same value.
    /// </summary>
    private CryptoInt m_price = new CryptoInt(0);
    private DataSource<StartingItemProperty> m_self = new DataSource<StartingItemProperty>(null);

    [XmlAttribute("Name")] public StartingItem name;
    [XmlAttribute("NameID")]         public int nameID;
    [XmlAttribute("IconName")]       public string icon = "";
    [XmlAttribute("BuffName")]       public string buffName = "";


    [XmlAttribute("Price")]
    public int Price
    {
        get { return m_price.Data; }
        set { m_price.Data = value; }
    }

    /// <summary>
    /// Built lazily on first access and then reused. The icon is looked up from AssetManager only
    /// at that moment, so a later change to icon does not reach an existing binder.
    /// </summary>
    public DataBinder DataBinder
    {
        get
        {
            if (null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator<ImageCompositor>("ItemIcon", m_icon.Delegator);
                m_dataBinder.SetDelegator<int>("PriceNumber", m_price.Delegator);
                m_dataBinder.SetDelegator<StartingItemProperty>("Self", m_self.Delegator);

                // "Self" resolves to this row, which lets a screen read the row back from a bound
                // element, as UIGuildDefense.OnSelectItem does.
                m_self.Data = this;
                m_icon.Data = AssetManager.ImageCompositor.Retrieve(icon);
            }
            return m_dataBinder;
        }
    }
}

[XmlRoot("StartingItemTable")]
public class StartingItemTable
{
    // static으로 안할 경우 SingleTon ScriptObject에서 하나만 Load한 상태에서 다른 Base SingleTon하고 연계될 상황이 생길 수 있다.
    private static List<StartingItemProperty> s_startingItemProperty = new List<StartingItemProperty>();

    [XmlArray("StartingItems"), XmlArrayItem("StartingItem")]
    public StartingItemProperty[] StartingItems
    {
        get { return s_startingItemProperty.ToArray(); }
        // The setter used by the serializer replaces the whole static list, so loading a second
        // table discards the rows of the first.
        set { s_startingItemProperty = new List<StartingItemProperty>(value); }
    }

    /// <summary>
    /// Matches on the name field and returns the first hit. If no row matches, List.Find returns
    /// null after the lookup is logged.
    /// </summary>
    public static StartingItemProperty GetProperty(StartingItem startingItemType)
    {
        StartingItemProperty findData = s_startingItemProperty.Find((StartingItemProperty rhs) =>
                    {
                        return rhs.name == startingItemType;
                    }
                );
        Log.Error(null != findData, string.Format("해당 Data가 StartingItemTable에 존재하지 않습니다. Type : {0}", startingItemType));

        return findData;
    }
}
