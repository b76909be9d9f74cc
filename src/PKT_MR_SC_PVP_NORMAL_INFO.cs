/*
 * Reads the player's normal PvP info from the server, with the PVPInfo record itself parsing its
 * fields.
 */
using System.IO;
using MR;

public class PKT_MR_SC_PVP_NORMAL_INFO : MRProtocol
{
	public PVPInfo pvpNormalInfo { get; set; }

	public PKT_MR_SC_PVP_NORMAL_INFO() : base((ushort)MR_PROTOCOL.PVP_NORMAL_INFO) { }

	protected override ushort BodySize
	{
		get
		{
			// The PVPInfo record follows the 4-byte sid directly.
			return (ushort)(4 + PVPInfo.Size);
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();

		pvpNormalInfo = new PVPInfo();
		pvpNormalInfo.FromStream(br);
	}
}
