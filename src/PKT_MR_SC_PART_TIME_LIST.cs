/*
 * Parses the server's part-time list. After the sid come a one-byte count and that many
 * PartTimeInfo records, each reading its own fields from the stream in turn.
 */
using System.IO;
using MR;

public class PKT_MR_SC_PART_TIME_LIST : MRProtocol
{
    public PartTimeInfo[] partTimeList { get; set; }

    public PKT_MR_SC_PART_TIME_LIST()
        : base((ushort)MR_PROTOCOL.PART_TIME_LIST)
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

    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        // The count is a single byte, so there are at most 255 entries; zero gives an empty array.
        byte length = br.ReadByte();
        this.partTimeList = new PartTimeInfo[length];
        for (int i = 0; i < length; i++)
        {
            this.partTimeList[i] = new PartTimeInfo();
            // Each record consumes its own bytes, so the next one starts exactly where the last
            // ended.
            this.partTimeList[i].FromStream(br);
        }
    }
}
