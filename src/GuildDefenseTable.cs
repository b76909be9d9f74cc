/*
 * Serves as the XML root for guild defense data. Deserializing fills a static list through Datas,
 * which GetProperty then searches by id.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using Shared.Helper;

[XmlRootAttribute("GuildDefenseTable")]
public class GuildDefenseTable
{
    /// <summary>
    /// Static, so the list is shared by all instances and the last deserialized set replaces
    /// earlier ones. It is null until then.
    /// </summary>
    private static List<GuildDefenseProperty> s_datas;

    [XmlArray("GuildDefenseList"), XmlArrayItem("GuildDefense")]
    public GuildDefenseProperty[] Datas 
    { 
        get { return s_datas.ToArray(); }
        set { s_datas = new List<GuildDefenseProperty>(value); }
    }

    public static GuildDefenseProperty GetProperty(int id)
    {
        // Find returns the first entry with this id, or null. Log.Error is given the found check
        // and a message containing the id.
        GuildDefenseProperty retVal = s_datas.Find(rhs => rhs.id == id);
        Shared.UnityDebug.Log.Error(null != retVal, string.Format("찾으려는 GuildDefenseProperty가 존재하지 않습니다. ID : {0}", id));

        return retVal;
    }
}
