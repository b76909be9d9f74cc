/*
 * Reads the mission-type list from the server: sid, an entry count, a maxCount value, then count
 * MissionTypeInfo records.
 */
using System.IO;
using MR;

public class PKT_MR_SC_MiSSION_TYPE_INFO : MRProtocol
{
	public byte maxCount {get; set;}
	public MissionTypeInfo[] missionTypeList { get; set; }

	public PKT_MR_SC_MiSSION_TYPE_INFO() : base((ushort)MR_PROTOCOL.MISSION_TYPE_LIST) { }

	protected override ushort BodySize
	{
		get
		{
			// 6 is the 4-byte sid plus the count and maxCount bytes.
			return (ushort)(6 + (MissionTypeInfo.Size * missionTypeList.Length));
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();
		byte count = br.ReadByte();
		// maxCount is only stored; the array is sized by count alone.
		maxCount = br.ReadByte();

		missionTypeList = new MissionTypeInfo[count];
		for (int i = 0; i < count; i++)
		{
			missionTypeList[i] = new MissionTypeInfo();
			missionTypeList[i].FromStream(br);
		}
	}
}
