/*
 * Parses mission data. After sid, each of the count entries is built in turn by
 * MissionInfo.FromStream, which reads its own fixed-size block.
 */
using System.IO;
using MR;

/// <summary>
/// Mission list, sent as a one-byte count and fixed-size entries.
/// </summary>
public class PKT_MR_SC_MISSION_INFO : MRProtocol
{
	public MissionInfo[] missionList { get; set; }

	public PKT_MR_SC_MISSION_INFO() : base((ushort)MR_PROTOCOL.MISSION_LIST) { }

	protected override ushort BodySize
	{
		get
		{
			// The 5 is sid plus the count byte. For example, 3 missions give 5 + 3 ×
			// MissionInfo.Size.
			return (ushort)(5 + (MissionInfo.Size * missionList.Length));
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();

		byte count = br.ReadByte();
		missionList = new MissionInfo[count];

		for (int i = 0; i < count; i++)
		{
			missionList[i] = new MissionInfo();
			missionList[i].FromStream(br);
		}
	}
}
