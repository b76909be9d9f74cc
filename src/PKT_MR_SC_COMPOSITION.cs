/*
 * Reads a composition result: remaining gold, the resulting item, and a list of deleted UIDs whose
 * count comes from one byte.
 */
using System;
using System.IO;

public class PKT_MR_SC_COMPOSITION : MRProtocol
{
    public MR.ItemType type { get; set; }
    public int remainingGold { get; set; }
    public Int64 resultItemUID { get; set; }
    public Int16 resultItemID { get; set; }
    public Int64[] deletedUIDList { get; set; }
    public PKT_MR_SC_COMPOSITION() : base(14)
    {
    }
    /// <summary>
    /// 20 fixed bytes (4 sid, 1 type, 4 gold, 8 UID, 2 ID, 1 count) plus 8 per deleted UID, so
    /// three deleted items give 44.
    /// </summary>
    protected override ushort BodySize
    { get { return (ushort)(20 + 8 * deletedUIDList.Length); } }
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        type = (MR.ItemType)br.ReadByte();
        remainingGold = br.ReadInt32();
        resultItemUID = br.ReadInt64();
        resultItemID = br.ReadInt16();
        // One byte caps the list at 255 entries; a count of zero leaves an empty, non-null array.
        byte itemCount = br.ReadByte();
        deletedUIDList = new long[itemCount];
        for (int i = 0; i < itemCount; i++)
        {
            deletedUIDList[i] = br.ReadInt64();
        }
    }
}
