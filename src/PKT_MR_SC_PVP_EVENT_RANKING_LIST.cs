/*
 * Reads a ranking reply: sid, a notOpened flag, then a one-byte count followed by that many
 * MR.PVPEventRankingInfo records.
 */
using System;
using System.IO;

public class PKT_MR_SC_PVP_EVENT_RANKING_LIST : MRProtocol
{
    public Boolean notOpened { get; set; }
    public MR.PVPEventRankingInfo[] rankingList { get; set; }

    public PKT_MR_SC_PVP_EVENT_RANKING_LIST() : base((ushort)MR_PROTOCOL.PVP_EVENT_RANKING_LIST)
    {
    }

    protected override UInt16 BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
        this.notOpened = br.ReadBoolean();

        // A count of 0 yields an empty array rather than null, and the byte limits the list to 255
        // records.
        byte rankingListLength = br.ReadByte();
        this.rankingList = new MR.PVPEventRankingInfo[rankingListLength];
        for (int i = 0; i < rankingListLength; ++i)
        {
            this.rankingList[i] = new MR.PVPEventRankingInfo();
            this.rankingList[i].FromStream(br);
        }
    }
}
