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
    [XmlAttribute("ID")] public readonly int id;
    [XmlAttribute("RewardType")] public readonly int rewardType;
    [XmlAttribute("ItemType")] public readonly MR.ItemType itemType;        // 아이템 타입
    [XmlAttribute("ItemID")] public readonly int itemID;            // 아이템 코드
    [XmlAttribute("ItemCount")] public readonly int itemCount;         // 아이템 갯수
    [XmlAttribute("ItemRate")] public readonly int itemRate;          // 해당 슬롯에 걸릴 확률
    [XmlAttribute("BoxType")] public readonly string boxType = "";         // 상자 종류 [ D, C, B, A, S ]
}
