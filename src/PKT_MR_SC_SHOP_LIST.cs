/*
 * Reads the shop catalogue from the server: sid, a one-byte count, then that many Shop records
 * parsed by Shop.FromStream.
 */
using System.IO;
using MR;

public class PKT_MR_SC_SHOP_LIST : MRProtocol
{
	public Shop[] shopList { get; set; }

	public PKT_MR_SC_SHOP_LIST() : base((ushort)MR_PROTOCOL.SHOP_LIST) { }

	protected override ushort BodySize
	{
		get
		{
			// 5 is the 4-byte sid plus the count byte.
			return (ushort)(5 + Shop.Size * shopList.Length);
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();

		byte count = br.ReadByte();
		shopList = new Shop[count];

		for (int i = 0; i < count; i++)
		{
			shopList[i] = new Shop();
			shopList[i].FromStream(br);
		}
	}
}
