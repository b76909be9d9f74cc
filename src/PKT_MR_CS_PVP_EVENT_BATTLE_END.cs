/*
 * Writes a battle result request: the base sid and userKey, then isWin as the single byte that
 * BinaryWriter uses for a bool.
 */
using System;
using System.IO;

public class PKT_MR_CS_PVP_EVENT_BATTLE_END : MRProtocol_CS
{
    public Boolean isWin { get; set; }
    
    public PKT_MR_CS_PVP_EVENT_BATTLE_END() : base((ushort)MR_PROTOCOL.PVP_EVENT_BATTLE_END)
    {
    }

    protected override UInt16 BodySize
    {
        get { return 16; }
    }

    protected override void SerializeBody(System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write(isWin);
    }
}
