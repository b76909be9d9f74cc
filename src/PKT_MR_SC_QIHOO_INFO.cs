/*
 * Parses two strings whose 16-bit lengths both come first, followed by the two strings themselves.
 * size1 and size2 must therefore be read before either string, or the string bytes would be taken
 * as lengths.
 */
using System;
using System.IO;

public class PKT_MR_SC_QIHOO_INFO : MRProtocol
{
    public string id { set; get; }
    public string accessToken { set; get; }

    public PKT_MR_SC_QIHOO_INFO() : base((ushort)MR_PROTOCOL.QIHOO_INFO)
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
        Int16 size1 = br.ReadInt16();
        Int16 size2 = br.ReadInt16();
        // Each length is passed to MRPacketUtil.StringFromBinaryReader in the same order as the
        // strings it measures.
        id = MRPacketUtil.StringFromBinaryReader(br, size1);
        accessToken = MRPacketUtil.StringFromBinaryReader(br, size2);
    }
}
