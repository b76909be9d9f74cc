/*
 * Reads the event status reply as a fixed 49-byte body. It holds sid, an open flag, the element as
 * one byte, six Int16 start values and six Int16 end values. Then come the score, rank UID and
 * ranking as Int32, a signed percentage byte, and three Int16 counters.
 */
using System;

public class PKT_MR_SC_PVP_EVENT_INFO : MRProtocol
{
    public Boolean isOpen { get; set; }
    public MR.Element element { get; set; }
    public Int16[] startTime { get; set; }
    public Int16[] endTime { get; set; }
    public Int32 score { get; set; }
    public Int32 rankUID { get; set; }
    public Int32 ranking { get; set; }
    public SByte rankingPercentage { get; set; }
    public Int16 battleCount { get; set; }
    public Int16 winCount { get; set; }
    public Int16 loseCount { get; set; }


    public PKT_MR_SC_PVP_EVENT_INFO() : base((ushort)MR_PROTOCOL.PVP_EVENT_INFO)
    {
    }

    protected override UInt16 BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
        this.isOpen = br.ReadBoolean();
        this.element = (MR.Element)br.ReadByte();
        // Both time arrays always have six entries and are read start first, then end; no count is
        // sent.
        this.startTime = new Int16[6];
        for (int i = 0; i < 6; ++i)
        {
            this.startTime[i] = br.ReadInt16();
        }
        this.endTime = new Int16[6];
        for (int i = 0; i < 6; ++i)
        {
            this.endTime[i] = br.ReadInt16();
        }
        this.score = br.ReadInt32();
        this.rankUID = br.ReadInt32();
        this.ranking = br.ReadInt32();
        // A signed byte, so the value arrives in the range -128 to 127.
        this.rankingPercentage = br.ReadSByte();
        this.battleCount = br.ReadInt16();
        this.winCount = br.ReadInt16();
        this.loseCount = br.ReadInt16();
    }
}
