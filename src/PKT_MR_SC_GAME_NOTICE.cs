/*
 * Parses a list of MR.LineInfo entries after a signed 16-bit count; each entry reads itself from
 * the reader.
 */
using System;
using System.IO;

public class PKT_MR_SC_GAME_NOTICE : MRProtocol
{
    public MR.LineInfo[] lineList { get; set; }

    public PKT_MR_SC_GAME_NOTICE() : base((ushort)MR_PROTOCOL.GAME_NOTICE)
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

        // A negative count makes the array allocation throw OverflowException, while zero gives an
        // empty array.
        Int16 count = br.ReadInt16();
        lineList = new MR.LineInfo[count];
        for (int i = 0; i < count; i++)
        {
            lineList[i] = new MR.LineInfo();
            lineList[i].FromStream(br);
        }
    }
}
