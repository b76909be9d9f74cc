/*
 * Parses the reply to collecting gold from all places: sid, userGold, a one-byte count, and that
 * many PartTimeGoldInfo records, read in turn from the shared reader. Because the array is sized
 * by the count byte, it holds 0 to 255 entries.
 */
using System.IO;

public class PKT_MR_SC_ACCEPT_PART_TIME_GOLD_ALL : MRProtocol
{
	public int userGold {get; set;}
	public byte count {get; set;}
	public MR.PartTimeGoldInfo[] partTimeGoldInfoList {get; set;}

    public PKT_MR_SC_ACCEPT_PART_TIME_GOLD_ALL()
        : base((ushort)MR_PROTOCOL.ACCEPT_PART_TIME_GOLD_ALL)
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
    /// The one-byte count prefixes the list. A count of 0 yields an empty array, not null.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.userGold = br.ReadInt32();
        this.count = br.ReadByte();
        this.partTimeGoldInfoList = new MR.PartTimeGoldInfo[this.count];
        for(int i = 0 ; i < this.count ; ++i)
        {
            this.partTimeGoldInfoList[i] = new MR.PartTimeGoldInfo();
            // Each record must consume exactly its own bytes, or every later entry is misread.
            this.partTimeGoldInfoList[i].FromStream(br);
        }
    }
}
