/*
 * Holds reinforcement rate rows loaded from XML into one static list and answers rate lookups by
 * grade gap through a static method.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

using Shared;
using Shared.Data;
using Shared.Helper;

[XmlRoot("ReinforceRateTable")]
public class ReinforceRateTable
{
    /// <summary>
    /// Static, so every instance shares one table, and each assignment to Datas replaces the whole
    /// list.
    /// </summary>
    private static List<ReinforceRateProperty> s_datas = null;

    [XmlArray("ReinforceRates"), XmlArrayItem("ReinforceRate")]
    public ReinforceRateProperty[] Datas
    {
        get { return s_datas.ToArray(); }
        // XML deserialization fills the table through this setter, which copies the incoming array
        // into a new list.
        set { s_datas = new List<ReinforceRateProperty>(value); }
    }

    public static int GetRate(int gradeGap)
    {
        // Linear search that returns the first row whose gradeGap equals the argument; the error
        // log below receives whether a row was found.
        ReinforceRateProperty reinforceRate = s_datas.Find((ReinforceRateProperty rhs) =>
            {
                return (rhs.gradeGap == gradeGap);
            });

        Shared.UnityDebug.Log.Error((null != reinforceRate), string.Format("ReinforceRate Table에 존재하지 않는 값 입니다. GradeGap : {0}", gradeGap));
        return reinforceRate.rate;
    }
}
