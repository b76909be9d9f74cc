/*
 * Holds gamble table rows loaded by XmlSerializer and finds a row by id. Instances share one
 * static list, so GetProperty searches the rows most recently assigned through Datas.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("GambleTable")]
public class GambleTable
{
    [XmlArray("Gambles")]
    [XmlArrayItem("Gamble")]
    public GambleProperty[] Datas {
        // Each get returns a new array copy, and each set replaces the shared list for every
        // instance.
        get { return s_datas.ToArray(); }
        set { s_datas = new List<GambleProperty>(value); }
    }
    private static List<GambleProperty> s_datas;

    static GambleTable()
    {
    }

    public static GambleProperty GetProperty(int id)
    {
        // Returns the first row whose id matches, or null when none does.
        return s_datas.Find((GambleProperty rhs) => { return rhs.id == id; });
    }
}
