/*
 * Parses a review reward entry. After the sid come one item type, an item id and a count, in fixed
 * widths that total 11 bytes.
 */
using System;
using System.IO;

public class PKT_MR_SC_REVIEW_REWARD_LIST : MRProtocol
{
	public MR.ItemType itemType { get; set; }
	public Int16 itemID { get; set; }
	public Int32 itemCount { get; set; }
    public PKT_MR_SC_REVIEW_REWARD_LIST()
        : base((ushort)MR_PROTOCOL.REVIEW_REWARD_LIST)
    {
    }

    protected override ushort BodySize
    {
        get
        {
            return 0;
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        throw new System.NotImplementedException();
    }

    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
		// The type travels as one byte and is cast back to the enum without a range check, so an
		// unknown byte becomes an undefined enum value.
		this.itemType = (MR.ItemType)br.ReadByte();
		this.itemID = br.ReadInt16();
		this.itemCount = br.ReadInt32();
    }
}
