/*
 * Requests the attendance calendar with a bare 12-byte body of sid and userKey. The reply carries
 * one reward set per day.
 */
using System.IO;
using Shared;

public class PKT_MR_CS_ATTENDANCE_CALENDAR : MRProtocol_CS
{
	public PKT_MR_CS_ATTENDANCE_CALENDAR() : base((ushort)MR_PROTOCOL.ATTENDANCE_CALENDAR) { }

	protected override ushort BodySize
	{
		get
		{
			return 12;
		}
	}

	protected override void SerializeBody(BinaryWriter bw)
	{
		bw.Write(this.sid);
		bw.Write(this.userKey);
	}
}
