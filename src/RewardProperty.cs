using System;
using System.Xml.Serialization;
using System.Xml;
using UnityEngine;
using Shared.Data;

/// <summary>
/// One reward slot row read from XML. Rows that share a RewardType make up one stage's reward
/// table.
/// </summary>
public class RewardProperty
{
    [XmlAttribute("ID")] public int id;
    [XmlAttribute("RewardType")] public int rewardType;
    [XmlAttribute("ItemType")] public MR.ItemType itemType;        // 아이템 타입
    [XmlAttribute("ItemID")] public int itemID;            // 아이템 코드
    [XmlAttribute("ItemCount")] public int itemCount;         // 아이템 갯수
    [XmlAttribute("ItemRate")] public int itemRate;          // 해당 슬롯에 걸릴 확률
    [XmlAttribute("BoxType")] public string boxType = "";         // 상자 종류 [ D, C, B, A, S ]
}
