/*
 * Parses a gold update for one part-time place. After sid, a new PartTimeGoldInfo reads its own
 * fields from the stream. It shares its protocol id with PKT_MR_CS_UPDATE_PART_TIME_GOLD, whose
 * request it answers.
 */
using System.IO;

public class PKT_MR_SC_UPDATE_PART_TIME_GOLD : MRProtocol
{
	public MR.PartTimeGoldInfo partTimeGoldInfo {get; set;}
	
    public PKT_MR_SC_UPDATE_PART_TIME_GOLD() : base((ushort)MR_PROTOCOL.UPDATE_PART_TIME_GOLD)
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
    /// PartTimeGoldInfo reads its own fields straight after sid.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
		this.partTimeGoldInfo = new MR.PartTimeGoldInfo();
		this.partTimeGoldInfo.FromStream(br);
    }
}
