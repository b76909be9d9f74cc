/*
 * Keeps a second static list of CardmonProperty entries, separate from CardmonTable's list. It is
 * deserialized from the same CardmonTable/Cardmons/Cardmon layout and offers lookups by id and
 * name plus bulk refreshes of icon color and level reward.
 */
using Shared.UnityDebug;
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("CardmonTable")]
public class CardmonTransformTable
{
    [XmlArray("Cardmons")]
    [XmlArrayItem("Cardmon")]
    public CardmonProperty[] Cardmons
    {
        // The getter returns a copy, and the setter replaces this class's own static list, leaving
        // CardmonTable's list untouched.
        get { return s_cardmonProperty.ToArray(); }
        set { s_cardmonProperty = new List<CardmonProperty>(value); }
    }

    private static List<CardmonProperty> s_cardmonProperty = new List<CardmonProperty>();
    
    public static int Count { get { return s_cardmonProperty.Count; } }

    public static CardmonProperty GetProperty(int id)
    {
        // Returns the first entry with this id or null, passing the success flag and message to
        // Log.Error.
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
    /// Each entry uses its own transformID and collectionID in the refresh, the same as entries in
    /// CardmonTable.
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
