/*
 * Reads next season details as a fixed 18-byte body: sid, a notClosed flag, the element as one
 * byte, and six Int16 start values.
 */
using System;
using System.IO;

public class PKT_MR_SC_PVP_EVENT_NEXT_SEASON_INFO : MRProtocol
{
    public Boolean notClosed { get; set; }
    public MR.Element nextSeasonElement { get; set; }
    public Int16[] nextSeasonStartTime { get; set; }
    
    public PKT_MR_SC_PVP_EVENT_NEXT_SEASON_INFO() : base((ushort)MR_PROTOCOL.PVP_EVENT_NEXT_SEASON_INFO)
    {
    }

    protected override ushort BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
        this.notClosed = br.ReadBoolean();
        this.nextSeasonElement = (MR.Element)br.ReadByte();
        // There are always six values, and no count precedes them.
        this.nextSeasonStartTime = new Int16[6];
        for (int i = 0; i < 6; ++i)
        {
            this.nextSeasonStartTime[i] = br.ReadInt16();
        }
    }
}
