/*
 * Builds the client request that collects gold from one part-time place. It sends sid, userKey and
 * a one-byte place id, a fixed 13-byte body.
 */
using System.IO;

public class PKT_MR_CS_ACCEPT_PART_TIME_GOLD : MRProtocol_CS
{
	/// <summary>
	/// This goes out as one byte, so place ids run from 0 to 255.
	/// </summary>
	public byte partTImeID{get; set;}
	
    public PKT_MR_CS_ACCEPT_PART_TIME_GOLD() : base((ushort)MR_PROTOCOL.ACCEPT_PART_TIME_GOLD)
	{
	}

    protected override ushort BodySize
	{
		get
		{
			// 12 for sid plus userKey, plus 1 byte for the place id.
			return 13;
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
	{
        bw.Write(this.sid);
        bw.Write(this.userKey);
        bw.Write(this.partTImeID);
	}

    protected override void DerializeBody(BinaryReader br)
    {
        throw new System.NotImplementedException();
    }
}
