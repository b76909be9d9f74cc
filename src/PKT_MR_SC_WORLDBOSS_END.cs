/*
 * Reads a world boss end reply of 18 bytes in order: sid, the noboss byte, the total score, a
 * one-byte battle count, the ranking and the user count.
 */
using System;

public class PKT_MR_SC_WORLDBOSS_END : MRProtocol
{
    public byte noboss { get; set; }
    public Int32 totalScore { get; set; }
    public byte battleCount { get; set; }
    public Int32 ranking { get; set; }
    public Int32 userCount { get; set; }

    public PKT_MR_SC_WORLDBOSS_END() : base((ushort)MR_PROTOCOL.WORLDBOSS_END)
    {
    }

    protected override ushort BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(System.IO.BinaryReader br)
    {       
        sid = br.ReadUInt32();

        noboss = br.ReadByte();
        totalScore = br.ReadInt32();
        battleCount = br.ReadByte();
        ranking = br.ReadInt32();
        userCount = br.ReadInt32();
    }
}
