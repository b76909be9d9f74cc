/*
 * Builds the client request that claims one mission's reward, writing the shared sid and userKey
 * prefix followed by the 2-byte missionID.
 */
using System.IO;
using Shared;

public class PKT_MR_CS_ACCEPT_MISSION_REWARD : MRProtocol_CS
{
	public short missionID { get; set; }

	public PKT_MR_CS_ACCEPT_MISSION_REWARD() : base((ushort)MR_PROTOCOL.ACCEPT_MISSION_REWARD) { }

	/// <summary>
	/// 14 is the 2-byte missionID plus the 12 bytes taken by sid and userKey.
	/// </summary>
	protected override ushort BodySize
	{
		get
		{
			return 14;
		}
	}

	protected override void SerializeBody(BinaryWriter bw)
	{
		bw.Write(this.sid);
		bw.Write(this.userKey);

		bw.Write(this.missionID);
	}
}
