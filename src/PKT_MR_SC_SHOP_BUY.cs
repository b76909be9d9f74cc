/*
 * Reads the server's shop purchase result: buy type, the remaining value, item type and the item's
 * current count.
 */
using System.IO;
using MR;

public class PKT_MR_SC_SHOP_BUY : MRProtocol
{
	public BuyType buyType { get; set; }
	public int remainingValue { get; set; }
	public ItemType itemType { get; set; }
	public int currentItemCount { get; set; }

	public PKT_MR_SC_SHOP_BUY() : base((ushort)MR_PROTOCOL.SHOP_BUY) { }

	protected override ushort BodySize
	{
		get
		{
			// 14 is sid 4 + buyType 1 + remainingValue 4 + itemType 1 + currentItemCount 4.
			return 14;
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();
		// The enum casts accept any byte, including values the enum does not name.
		buyType = (BuyType)br.ReadByte();
		remainingValue = br.ReadInt32();
		itemType = (ItemType)br.ReadByte();
		currentItemCount = br.ReadInt32();
	}
}
