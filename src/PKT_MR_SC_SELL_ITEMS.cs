/*
 * Parses the sell reply: the totals, the sold item type and count, then one uid for each removed
 * item.
 */
using System.IO;

public class PKT_MR_SC_SELL_ITEMS : MRProtocol
{
	public int totalSellingPrice { get; set; }
	public int totalGold { get; set; }
    public MR.ItemType itemType { get; set; }
    public byte itemCount { get; set; }
    public long[] deleteItemUIDList { get; set; }

    public PKT_MR_SC_SELL_ITEMS()
        : base((ushort)MR_PROTOCOL.SELL_ITEMS)
    {
    }

    protected override ushort BodySize
    {
        // 4+4+4+1+1 gives 14 fixed bytes, plus 8 for each uid; five uids give 54.
        get { return (ushort)(4 + 4 + 4 + 1 + 1 + (8 * this.deleteItemUIDList.Length)); }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
		throw new System.NotImplementedException();
    }

    protected override void DerializeBody(BinaryReader br)
    {
        this.sid                    = br.ReadUInt32();
		this.totalSellingPrice      = br.ReadInt32();
		this.totalGold              = br.ReadInt32();
		this.itemType            = (MR.ItemType)br.ReadByte();
		this.itemCount              = br.ReadByte();

		// The array size comes from itemCount, so a count of zero gives an empty array, and at
		// most 255 uids follow.
		this.deleteItemUIDList = new long[this.itemCount];

		for(int i = 0;i < this.itemCount;++i)
			this.deleteItemUIDList[i] = br.ReadInt64();

    }
}
