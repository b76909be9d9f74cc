/*
 * Builds a client composition request whose body grows with two item lists: a 19-byte fixed head,
 * then every UID, then every ID.
 */
using System;
using System.IO;
using System.Collections.Generic;

public class PKT_MR_CS_COMPOSITION : MRProtocol_CS
{
    public MR.ItemType itemType { get; set; }
    public MR.Grade curGrade { get; set; }
    public int consumptionGold { get; set; }
    public byte itemCount { get; set; }
    public List<Int64> itemUIDList { get; set; }
    public List<Int16> itemIDList { get; set; }
    public PKT_MR_CS_COMPOSITION() : base(14)
    {
        // Both lists start empty, so BodySize and SerializeBody work before anything is added.
        itemUIDList = new List<Int64>();
        itemIDList = new List<Int16>(); ;
    }
    /// <summary>
    /// 19 = 12 for sid and userKey + 1 type + 1 grade + 4 gold + 1 count; two UIDs and two IDs give
    /// 19 + 16 + 4 = 39.
    /// </summary>
    protected override ushort BodySize
    { get { return (ushort)(19 + 8 * itemUIDList.Count + 2 * itemIDList.Count); } }
    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write((byte)itemType);
        bw.Write((byte)curGrade);
        bw.Write(consumptionGold);
        // itemCount goes out exactly as set and is not computed from either list.
        bw.Write(itemCount);
        foreach (var itemUID in itemUIDList)
            bw.Write(itemUID);
        foreach (var itemID in itemIDList)
            bw.Write(itemID);
    }
}
