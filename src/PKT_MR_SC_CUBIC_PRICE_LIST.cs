/*
 * Reads the cubic price list and package item list from the server. Both counts come first, then
 * all CubicPrice records, then all package records, each parsed by its own FromStream.
 */
using System.IO;
using Shared.UnityDebug;
using MR;

public class PKT_MR_SC_CUBIC_PRICE_LIST : MRProtocol
{
	public CubicPrice[] cubicPriceList { get; set; }
	public CubicPurchasePackageItem[] packageItemList { get; set; }

	public PKT_MR_SC_CUBIC_PRICE_LIST() : base((ushort)MR_PROTOCOL.CUBIC_PRICE_LIST) { }

	protected override ushort BodySize
	{
		get
		{
			// This reads both arrays, so it can only be used after DerializeBody has filled them;
			// otherwise it dereferences null.
			return (ushort)(5 + CubicPrice.Size * cubicPriceList.Length + CubicPurchasePackageItem.Size * packageItemList.Length);
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		this.sid = br.ReadUInt32();

		byte cubicPriceCount = br.ReadByte();
		// Both counts are read before any record, so the second count must not be moved below the
		// first loop.
		byte packageItemCount = br.ReadByte();

		this.cubicPriceList = new CubicPrice[cubicPriceCount];
		for (int i = 0; i < cubicPriceCount; i++)
		{
			this.cubicPriceList[i] = new CubicPrice();
			this.cubicPriceList[i].FromStream(br);
		}

		this.packageItemList = new CubicPurchasePackageItem[packageItemCount];
		for (int i = 0; i < packageItemCount; i++)
		{
			this.packageItemList[i] = new CubicPurchasePackageItem();
			this.packageItemList[i].FromStream(br);
		}
	}
}
