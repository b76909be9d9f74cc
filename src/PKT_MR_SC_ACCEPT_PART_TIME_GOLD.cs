/*
 * Parses the reply to a single-place gold collection: sid, then userGold as a 32-bit int, then one
 * PartTimeGoldInfo that reads its own bytes from the same reader. It is receive-only, so BodySize
 * is 0.
 */
using System.IO;

public class PKT_MR_SC_ACCEPT_PART_TIME_GOLD : MRProtocol
{
	public int userGold {get; set;}
	public MR.PartTimeGoldInfo partTimeGoldInfo {get; set;}
	
    public PKT_MR_SC_ACCEPT_PART_TIME_GOLD()
        : base((ushort)MR_PROTOCOL.ACCEPT_PART_TIME_GOLD)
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
    /// userGold comes before the per-place gold info, so the read order matters.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
		this.userGold = br.ReadInt32();
        this.partTimeGoldInfo = new MR.PartTimeGoldInfo();
        this.partTimeGoldInfo.FromStream(br);
    }
}
