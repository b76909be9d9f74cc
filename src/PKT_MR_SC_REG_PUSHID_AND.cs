/*
 * Reads the push ID registration reply, whose body carries only the UInt32 sid.
 */
using System.IO;

public class PKT_MR_SC_REG_PUSHID_AND : MRProtocol
{

    public PKT_MR_SC_REG_PUSHID_AND() : base((ushort)MR_PROTOCOL.REG_PUSHID_AND)
    {
    }

    protected override ushort BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();

    }
}
