/*
 * Looks up reward rows from XML. The Properties setter fills a static list shared by all
 * instances, and the static lookups read that list by reward id or by reward type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using Shared.UnityDebug;
using Shared.Data;

public class RewardTable
{
    private static List<RewardProperty> s_table = new List<RewardProperty>();

    [XmlArray("Rewards"), XmlArrayItem("Reward")]
    public RewardProperty[] Properties
    {
        get { return s_table.ToArray(); }
        set { s_table = new List<RewardProperty>(value); }
    }

    /// <summary>
    /// 해당 아이디의 프로퍼티를 가져옵니다.
    /// </summary>
    /// <param name="id">찾고 싶은 프로퍼티의 아이디</param>
    /// <returns> null 일수 있습니다.</returns>
    public static RewardProperty GetProperty(int id)
    {
        // List.Find returns the first row with this id, or null if none matches.
        RewardProperty retVal = s_table.Find((RewardProperty rhs) => { return rhs.id == id; });
        // The found-check is passed to Log.Error as its first argument, so a missing id is
        // reported here before null is returned.
        Log.Error(null != retVal, "RewardID {0}에 대한 Property를 찾을 수 없습니다. ", id);
        return retVal;
    }

    public static List<RewardProperty> GetProperties(int rewardType)
    {
        // FindAll builds a new list, so callers may filter it without changing the table; an
        // unmatched type gives an empty list.
        return s_table.FindAll((RewardProperty rhs) => { return rhs.rewardType == rewardType; });
    }
}
