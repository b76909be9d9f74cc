/*
 * Single XML-mapped row that pairs a grade gap with an integer rate.
 */
using System.Xml.Serialization;

using UnityEngine;

using Shared;
using Shared.Data;
using Shared.Helper;

public class ReinforceRateProperty
{
    [XmlAttribute("GradeGap")]
    public int gradeGap = 0;
    [XmlAttribute("Rate")]
    public int rate = 0;
}
