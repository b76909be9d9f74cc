/*
 * Defines gem rows read from XML and a static table that finds them by ID. Deserializing a
 * GemTable sets Datas, which swaps in the shared static list. The static getters then find a row
 * and hand out its type, name ID, icon or DataBinder. A row's DataBinder is built on first access
 * and exposes its name ID, icon, the row itself and a description formatted from its non-zero
 * stats.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SharedEngine;
using Shared;
using Shared.Data;
using Shared.UnityDebug;
using SharedEngine.UI;
using SharedEngine.Game;
using MR;

public class GemProperty
{
    /// <summary>
    /// Created lazily by the DataBinder getter and null until then.
    /// </summary>
    private DataBinder dataBinder;
    private DataSource<ImageCompositor> iconImage = new DataSource<ImageCompositor>(null);
    private DataSource<int> nameID = new DataSource<int>(0);
    private DataSource<string> description = new DataSource<string>("");
    private DataSource<GemProperty> self = new DataSource<GemProperty>(null);

    private List<string> parameters = new List<string>();

    [XmlAttribute("ID")]
    public Int32 id;

    [XmlAttribute("Name")]
    public string name;

    /// <summary>
    /// Backed by a DataSource so the value set from XML is the one the bound "NameID" delegator
    /// exposes.
    /// </summary>
    [XmlAttribute("NameID")]
    public Int32 NameID
    {
        get { return nameID.Data; }
        set { nameID.Data = value; }
    }

    [XmlAttribute("Icon")]
    public string icon;

    [XmlAttribute("GemType")]
    public GemType gemType;

    [XmlAttribute("Grade")]
    public Int32 grade;

    [XmlAttribute("SellGold")]
    public Int32 sellGold;

    [XmlAttribute("HP")]
    public Int32 hp;

    [XmlAttribute("Atk")]
    public Int32 atk;

    [XmlAttribute("Def")]
    public Int32 def;

    [XmlAttribute("AtkSpeed")]
    public Int32 atkSpeed;

    [XmlAttribute("Critical")]
    public Int32 critical;

    [XmlAttribute("CriticalDamage")]
    public Int32 criticalDamage;

    [XmlAttribute("gambleRate")]
    public Int32 gambleRate;

    [XmlAttribute("DescID")]
    public Int32 descID;

    public DataBinder DataBinder
    {
        get
        {
            if (null == dataBinder)
            {
                dataBinder = new DataBinder();
                dataBinder.SetDelegator("NameID", nameID.Delegator);
                dataBinder.SetDelegator("DescriptionString", description.Delegator);
                dataBinder.SetDelegator("GemIcon", iconImage.Delegator);
                dataBinder.SetDelegator("Self", self.Delegator);

                // IconImage already loads and caches the image into iconImage, so this assignment
                // leaves the bound source holding that same image.
                iconImage.Data = IconImage;
                self.Data = this;

                // The description is formatted once, from the stats present at first access.
                // Example: hp 0, atk 15, def 0 and critical 3 give parameters ["15","3"], so {0}
                // reads 15 and {1} reads 3.
                SetParameters();
                string orgString = "";
                StringTable.GetProperty(descID,ref orgString);
                description.Data = string.Format(orgString, parameters.ToArray());
            }
            return dataBinder;
        }
    }

    public ImageCompositor IconImage
    {
        get 
        {
            if (null == iconImage.Data)
            {
                // Retrieved only while the cached image is null, so a failed retrieval is tried
                // again on the next access.
                iconImage.Data = AssetManager.ImageCompositor.Retrieve(icon);
            }
            return iconImage.Data;
        }
    }

    /// <summary>
    /// Rebuilds the format arguments in the fixed order hp, atk, def, atkSpeed, critical,
    /// criticalDamage and skips zero stats, so placeholder numbers shift with the stats a gem has.
    /// </summary>
    public void SetParameters()
    {
        parameters.Clear();
        if (hp != 0)
        {
            parameters.Add(hp.ToString());
        }
        if (atk != 0)
        {
            parameters.Add(atk.ToString());
        }
         if (def != 0)
        {
            parameters.Add(def.ToString());
        }
        if (atkSpeed != 0)
        {
            parameters.Add(atkSpeed.ToString());
        }
        if (critical != 0)
        {
            parameters.Add(critical.ToString());
        }
        if (criticalDamage != 0)
        {
            parameters.Add(criticalDamage.ToString());
        }
    }
}

[XmlRoot("GemTable")]
public class GemTable
{
    /// <summary>
    /// Null until deserialization sets Datas, so every static lookup needs the table loaded first.
    /// </summary>
    private static List<GemProperty> s_datas;

    [XmlArray("Gems"), XmlArrayItem("Gem")]
    public GemProperty[] Datas
    {
        get { return s_datas.ToArray(); }
        set { s_datas = new List<GemProperty>(value); }
    }

    /// <summary>
    /// Returns null when no row has the id; the getters below use the result directly, so they need
    /// an id that exists.
    /// </summary>
    public static GemProperty GetProperty(int id)
    {
        GemProperty property = s_datas.Find(rhs => rhs.id == id);
        Log.Error(null != property, "Data가 GemTable에 존재하지 않습니다. ID : {0}", id);

        return property;
    }

    public static int GetNameID(int id)
    {
        GemProperty property = GetProperty(id);
        return property.NameID;
    }

    public static DataBinder GetDataBinder(int id)
    {
        GemProperty property = GetProperty(id);
        return property.DataBinder;
    }

    public static ImageCompositor GetIconImage(int id)
    {
        GemProperty property = GetProperty(id);
        return property.IconImage;
    }

    public static GemType GetGemType(int id)
    {
        GemProperty property = GetProperty(id);
        return property.gemType;
    }
};
