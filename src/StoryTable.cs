/*
 * Loads story pages from XML into a static list. GetProperty looks a page up by id, wrapping ids
 * past the page count.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Shared;

[XmlRoot("StoryTable")]
public class StoryTable
{
    [XmlArray("Storys"), XmlArrayItem("Story")]
    public StoryProperty[] Datas
    {
        get
        {
            return s_storyProperty.ToArray();
        }
        set
        {
            s_storyProperty = new List<StoryProperty>(value);
        }
    }

    public static StoryProperty GetProperty(int id)
    {
        // Example: with 5 pages, id 7 gives 2, and ids 5 and 10 give 0, which is turned into 5.
        // Ids are therefore matched in the range 1..Count. With no pages loaded, the modulo
        // divides by zero and throws.
        id %= s_storyProperty.Count;

        if (0 == id)
            id = s_storyProperty.Count;

        return s_storyProperty.Find(rhs => rhs.id == id);
    }

    public static int PageCount { get { return s_storyProperty.Count; } }

    private static List<StoryProperty> s_storyProperty = new List<StoryProperty>();
}

public class StoryProperty
{
    [XmlAttribute("ID")] public int id;
    [XmlAttribute("StoryImage")] public string storyImage;
    [XmlAttribute("TextID")] public int textID;
    [XmlAttribute("Time")] public int time;
}
