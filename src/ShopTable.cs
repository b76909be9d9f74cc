/*
 * Gives shop entries read from XML and static lookups of their icon and name images by ID. Each
 * entry loads its images from AssetManager on first request and keeps them for later calls.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using SharedEngine.UI;
using SharedEngine.Game;
using Shared.UnityDebug;
using System;

public class ShopProperty
{
    private ImageCompositor icon;
    private ImageCompositor nameImage;

    [XmlAttribute("ID")]
    public int id;

    [XmlAttribute("Icon")]
    public string iconName;

    [XmlAttribute("NameImage")]
    public string nameImageName;

    public ImageCompositor Icon
    {
        get
        {
            // Checked on each access, so a null result from Retrieve is not kept and is retried
            // next time.
            if (null == icon)
            {
                icon = AssetManager.ImageCompositor.Retrieve(iconName);
            }
            return icon;
        }
    }

    public ImageCompositor NameImage
    {
        get
        {
            if (null == nameImage)
            {
                nameImage = AssetManager.ImageCompositor.Retrieve(nameImageName);
            }
            return nameImage;
        }
    }
}

[XmlRoot("ShopTable")]
public class ShopTable
{
    /// <summary>
    /// Null until deserialization sets Datas, so both lookups need the table loaded first.
    /// </summary>
    private static List<ShopProperty> s_datas;

    [XmlArray("Items"), XmlArrayItem("Item")]
    public ShopProperty[] Datas
    {
        get { return s_datas.ToArray(); }
        set { s_datas = new List<ShopProperty>(value); }
    }

    /// <summary>
    /// Needs an id that exists in the table, because the found entry's Icon is read directly after
    /// the Log.Error check.
    /// </summary>
    public static ImageCompositor GetIcon(Int32 id)
    {
        ShopProperty property = s_datas.Find(rhs => rhs.id == id);
        Log.Error(null != property, "ShopTable에 해당 Data가 없습니다. ID : {0}", id);
        return property.Icon;
    }

    public static ImageCompositor GetNameImage(Int32 id)
    {
        ShopProperty property = s_datas.Find(rhs => rhs.id == id);
        Log.Error(null != property, "ShopTable에 해당 Data가 없습니다. ID : {0}", id);
        return property.NameImage;
    }
}
