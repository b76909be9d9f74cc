/*
 * Holds every CardmonProperty in one static list, filled when an XML document rooted at
 * CardmonTable is deserialized. Static lookups find entries by id, name or collection id, and bulk
 * calls refresh icon color and level reward on every entry.
 */
using Shared.UnityDebug;
using System.Collections.Generic;
using System.Xml.Serialization;

using Log = Shared.UnityDebug.Log;

[XmlRoot("CardmonTable")]
public class CardmonTable
{
    [XmlArray("Cardmons")]
    [XmlArrayItem("Cardmon")]
    public CardmonProperty[] Cardmons
    {
        // The getter returns a copy of the list. The setter replaces the static list, so all
        // instances share one list and the last deserialized document wins.
        get { return s_cardmonProperty.ToArray(); }
        set { s_cardmonProperty = new List<CardmonProperty>(value); }
    }

    private static List<CardmonProperty> s_cardmonProperty = new List<CardmonProperty>();

    public static int Count { get { return s_cardmonProperty.Count; } }

    public static void GetAllDataBinder(ref Shared.Data.DataBinderList dataBinderList, int grade)
    {
        // Adds the binders of entries with this grade in list order, which builds each binder on
        // first use.
        foreach (var x in s_cardmonProperty)
        {
            if (x.grade == grade)
            {
                dataBinderList.AddData(x.DataBinder);
            }
        }
    }

    public static CardmonProperty GetProperty(int id)
    {
        // List.Find returns the first match or null, so with duplicate ids the earlier entry wins;
        // the success flag and message are passed to Log.Error.
        CardmonProperty monster = s_cardmonProperty.Find(rhs => rhs.id == id);
        Log.Error(null != monster, string.Format("(CardmonTable.GetProperty) ID : {0}이 없어요.", id));
        return monster;
    }

    public static CardmonProperty GetProperty(string name)
    {
        CardmonProperty monster = s_cardmonProperty.Find(rhs => rhs.name == name);
        Log.Error(null != monster, string.Format("(MonsterTable.GetProperty) Name : {0}이 없어요.", name));
        return monster;
    }

    public static CardmonProperty GetPropertyByCollectionID(int collectionID)
    {
        CardmonProperty monster = s_cardmonProperty.Find(rhs => rhs.collectionID == collectionID);
        Log.Error(null != monster, string.Format("(CardmonTable.GetPropertyByCollectionID) ID : {0}이 없어요.", collectionID));
        return monster;
    }

    /// <summary>
    /// Returns nameID of the entry GetProperty finds for this id.
    /// </summary>
    public static int GetNameID(int id)
    {
        var property = GetProperty(id);
        return property.nameID;
    }

    public static SharedEngine.UI.ImageCompositor GetPortrait(int id)
    {
        var property = GetProperty(id);
        return property.Portrait;
    }

    /// <summary>
    /// Applies the same mode to every loaded entry.
    /// </summary>
    public static void UpdateIconColor(ItemDataMode dataMode)
    {
        s_cardmonProperty.ForEach(rhs => rhs.UpdateIconColor(dataMode));
    }

    public static void UpdateLevelReward()
    {
        s_cardmonProperty.ForEach(rhs => rhs.UpdateLevelReward());
    }
}
