/*
 * Reads the PvP reward table from the server: sid, a one-byte count, then that many PVPReward
 * records parsed by PVPReward.FromStream.
 */
using System.IO;
using MR;

public class PKT_MR_SC_PVP_REWARD_LIST : MRProtocol
{
	public PVPReward[] pvpRewardList { get; set; }

	public PKT_MR_SC_PVP_REWARD_LIST() : base((ushort)MR_PROTOCOL.PVP_REWARD_LIST) { }

	protected override ushort BodySize
	{
		get
		{
			// This reads pvpRewardList, so it is only usable after DerializeBody has set it.
			return (ushort)(4 + PVPReward.Size * pvpRewardList.Length);
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();

		byte count = br.ReadByte();
		// A count of 0 yields an empty array and no records are read.
		pvpRewardList = new PVPReward[count];

		for (int i = 0; i < count; i++) 
		{
			pvpRewardList[i] = new PVPReward();
			pvpRewardList[i].FromStream(br);
		}
	}
}
