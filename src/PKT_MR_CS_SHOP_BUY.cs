/*
 * Builds the client shop purchase request, sending item id, buy type, price, item type and count
 * after sid and userKey.
 */
using System.IO;
using Shared;
using Shared.UnityDebug;
using MR;

public class PKT_MR_CS_SHOP_BUY : MRProtocol_CS
{
	public byte id { get; set; }
	public BuyType buyType { get; set; }
	public int buyPrice { get; set; }
	public ItemType itemType { get; set; }
	public int itemCount { get; set; }

	public PKT_MR_CS_SHOP_BUY() : base((ushort)MR_PROTOCOL.SHOP_BUY) { }

	protected override ushort BodySize
	{
		get
		{
			// 23 is id 1 + buyType 1 + buyPrice 4 + itemType 1 + itemCount 4, plus 12 prefix
			// bytes.
			return 23;
		}
	}

	protected override void SerializeBody(BinaryWriter bw)
	{
		bw.Write(this.sid);
		bw.Write(this.userKey);
		bw.Write(this.id);	
		// Both enums are sent as one byte each, so only values 0 to 255 survive the cast.
		bw.Write((byte)this.buyType);
		bw.Write(this.buyPrice);
		bw.Write((byte)this.itemType);
		bw.Write(this.itemCount);
	}
}
