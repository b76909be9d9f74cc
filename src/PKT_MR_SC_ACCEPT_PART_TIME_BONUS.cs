/*
 * Decodes the server's reply to a bonus claim: sid, the place id, then six 16-bit bonus times read
 * without any count prefix. The packet is only read, so BodySize reports 0.
 */
using System.IO;

public class PKT_MR_SC_ACCEPT_PART_TIME_BONUS : MRProtocol
{
	public byte partTImeID {get;set;}
	public short[] getBonusTime{get;set;}

    public PKT_MR_SC_ACCEPT_PART_TIME_BONUS()
        : base((ushort)MR_PROTOCOL.ACCEPT_PART_TIME_BONUS)
	{
	}

    protected override ushort BodySize
    {
        get
		{
			return 0;
		}
    }
	
    protected override void SerializeBody(BinaryWriter bw)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// The reply always carries exactly 6 bonus times after the place id.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
		this.sid = br.ReadUInt32();
		this.partTImeID = br.ReadByte();
		
		// A new array is built on every decode, so an earlier result keeps its own values.
		this.getBonusTime = new short[6];
		for(int i =0 ; i < 6 ; ++i)
			this.getBonusTime[i] = br.ReadInt16();
    }
}
