/*
 * Reads a ranking reply: sid, a one-byte count, and that many MR.WorldBossRankingInfo records
 * parsed in order by FromStream.
 */
using System.IO;

public class PKT_MR_SC_WORLDBOSS_RANKING : MRProtocol
{
    public MR.WorldBossRankingInfo[] rankingInfo { get; set; }

    public PKT_MR_SC_WORLDBOSS_RANKING() : base((ushort)MR_PROTOCOL.WORLDBOSS_RANKING)
    {
    }

    protected override ushort BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();

        // A count of 0 gives an empty array, and the byte caps the list at 255 entries.
        byte num = br.ReadByte();
        rankingInfo = new MR.WorldBossRankingInfo[num];
        for (int i = 0; i < num; i++)
        {
            rankingInfo[i] = new MR.WorldBossRankingInfo();
            rankingInfo[i].FromStream(br);
        }
    }
}
