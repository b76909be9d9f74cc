/*
 * Reads a battle end reply: sid, a notOpened flag, an Int32 score, and Int16 win and lose counts,
 * 13 bytes in all.
 */
using System;

public class PKT_MR_SC_PVP_EVENT_BATTLE_END : MRProtocol
{
    public Boolean notOpened { get; set; }
    public Int32 score { get; set; }
    public Int16 winCount { get; set; }
    public Int16 loseCount { get; set; }

    public PKT_MR_SC_PVP_EVENT_BATTLE_END() : base((ushort)MR_PROTOCOL.PVP_EVENT_BATTLE_END)
    {
    }

    protected override UInt16 BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
        // ReadBoolean treats any nonzero byte as true.
        this.notOpened = br.ReadBoolean();
        this.score = br.ReadInt32();
        this.winCount = br.ReadInt16();
        this.loseCount = br.ReadInt16();
    }
}
