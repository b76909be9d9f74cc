/*
 * Parses a purchase reply in fixed order: addCubic, totalCubic, vipGrade and vipPoint, 17 bytes
 * including sid, with each multi-byte value read little-endian by BinaryReader.
 */
using System;
using System.IO;

public class PKT_MR_SC_PAY_PLATFORM : MRProtocol
{
    public Int32 addCubic { get; set; }
    public Int32 totalCubic { get; set; }
    public byte vipGrade { get; set; }
    public int vipPoint { get; set; }

    public PKT_MR_SC_PAY_PLATFORM() : base((ushort)MR_PROTOCOL.PAY_PLATFORM)
    {

    }

    protected override UInt16 BodySize
    {
        get
        {
            return 0;
        }
    }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        addCubic = br.ReadInt32();
        totalCubic = br.ReadInt32();
        vipGrade = br.ReadByte();
        vipPoint = br.ReadInt32();
    }
}
