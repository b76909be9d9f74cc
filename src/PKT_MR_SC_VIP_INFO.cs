/*
 * Reads VIP tiers from the server, plus a raw byte list stored as acceptedList. Both counts come
 * first, then all VipInfo records, then the accepted bytes.
 */
using System.IO;
using MR;

public class PKT_MR_SC_VIP_INFO : MRProtocol
{
	public VipInfo[] infoList { get; set; }
	public byte[] acceptedList { get; set; }

	public PKT_MR_SC_VIP_INFO() : base((ushort)MR_PROTOCOL.VIP_LIST) { }

	protected override ushort BodySize
	{
		get
		{
			return 0;
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();

		byte vipInfoCount = br.ReadByte();
		// Both counts precede the data, so the accepted bytes start only after every VipInfo
		// record has been read.
		byte acceptedVipInfoCount = br.ReadByte();
		infoList = new VipInfo[vipInfoCount];
		acceptedList = new byte[acceptedVipInfoCount];

		for (int i = 0; i < vipInfoCount; i++)
		{
			infoList[i] = new VipInfo();
			infoList[i].FromStream(br);
		}

		for (int i = 0; i < acceptedVipInfoCount; i++)
		{
			acceptedList[i] = br.ReadByte();
		}
	}
}
