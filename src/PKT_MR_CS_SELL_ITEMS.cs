/*
 * Sends a request to sell several items of one type, with three lists holding uids, item ids and
 * prices. Each list is written whole before the next, so the entries are grouped by kind rather
 * than by item.
 */
using System;
using System.IO;

public class PKT_MR_CS_SELL_ITEMS : MRProtocol_CS
{
	public MR.ItemType itemType { get; set; }
    public byte itemCount { get; set; }

    //가변
    public System.Collections.Generic.List<Int64> itemUIDList { get; set; }
    public System.Collections.Generic.List<Int16> itemIDList { get; set; }
    public System.Collections.Generic.List<Int32> sellingPriceList { get; set; }

    public PKT_MR_CS_SELL_ITEMS()
        : base((ushort)MR_PROTOCOL.SELL_ITEMS)
    {
        // Empty lists let BodySize and SerializeBody run even when nothing has been added.
        this.itemUIDList        = new System.Collections.Generic.List<long>();
        this.itemIDList         = new System.Collections.Generic.List<short>();
        this.sellingPriceList   = new System.Collections.Generic.List<int>();
    }

    protected override ushort BodySize
    {
        // 14 is 12 for sid and userKey plus one byte each for itemType and itemCount; three items
        // give 14+24+6+12=56.
        get { return (ushort)(14 + (8 * this.itemUIDList.Count) + (2 * this.itemIDList.Count) + (4 * this.sellingPriceList.Count)); }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);

        bw.Write((byte)this.itemType);
        // itemCount is set separately and is not taken from the list counts, so callers have to
        // keep it in step with them.
        bw.Write(this.itemCount);

        foreach(var uid in this.itemUIDList)
            bw.Write(uid);
        foreach(var id in this.itemIDList)
			bw.Write(id);
        foreach(var sp in this.sellingPriceList)
            bw.Write(sp);
    }

    protected override void DerializeBody(BinaryReader br)
    {
        throw new System.NotImplementedException();
    }
}
