/*
 * Reads the attendance calendar from the server: sid, three single-byte counters, then one
 * RewardSet per day, each parsed by RewardSet.FromStream.
 */
using System.IO;
using MR;

public class PKT_MR_SC_ATTENDANCE_CALENDAR : MRProtocol
{
	public byte grade { get; set; }
	public byte dayCount { get; set; }
	public byte attendanceCount { get; set; }
	public RewardSet[] rewardList { get; set; }

	public PKT_MR_SC_ATTENDANCE_CALENDAR() : base((ushort)MR_PROTOCOL.ATTENDANCE_CALENDAR) { }

	protected override ushort BodySize
	{
		get
		{
			return 0;
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		this.sid = br.ReadUInt32();
		this.grade = br.ReadByte();
		this.dayCount = br.ReadByte();
		this.attendanceCount = br.ReadByte();

		// dayCount sets both the array length and the loop bound. A dayCount of 0 yields an empty
		// rewardList.
		this.rewardList = new RewardSet[dayCount];
		for (int i = 0; i < this.dayCount; i++)
		{
			this.rewardList[i] = new RewardSet();
			this.rewardList[i].FromStream(br);
		}
	}
}
