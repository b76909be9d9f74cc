/*
 * Serializes a gem-extraction packet: the sid and userKey header, then the item and gem
 * identifiers, a buy type and a price, with each enum narrowed to one byte.
 */
using System;
using System.IO;

public class PKT_MR_CS_EXTRACT_GEM : MRProtocol_CS
{
    public MR.ItemType itemType { set; get; }
    public Int64 itemUID { set; get; }
    public Int16 itemID { set; get; }
    public MR.GemType gemType { set; get; }
    public Int16 gemID { set; get; }
    public MR.BuyType buyType { set; get; }
    public Int32 price { set; get; }


    public PKT_MR_CS_EXTRACT_GEM() : base((ushort)MR_PROTOCOL.EXTRACT_GEM)
    {

    }

    protected override UInt16 BodySize
    {
        get
        {
            // 19 is the body after the header: 1 (itemType) + 8 + 2 + 1 (gemType) + 2 + 1
            // (buyType) + 4 = 19, so the total is 31 bytes.
            return (ushort)(19 + sizeof(uint) + sizeof(long));
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        // header
        bw.Write(sid);
        bw.Write(userKey);

        // body
        bw.Write((byte)itemType);
        bw.Write((Int64)itemUID);
        bw.Write((Int16)itemID);
        bw.Write((byte)gemType);
        bw.Write((Int16)gemID);
        bw.Write((byte)buyType);
        bw.Write((Int32)price);
    }
}
