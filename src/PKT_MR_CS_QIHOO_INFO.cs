/*
 * Builds a packet that carries only the sid and userKey header, 12 bytes, with no body fields of
 * its own.
 */
using System;
using System.IO;


public class PKT_MR_CS_QIHOO_INFO : MRProtocol_CS
{
    public PKT_MR_CS_QIHOO_INFO() : base((ushort)MR_PROTOCOL.QIHOO_INFO)
    {

    }

    protected override UInt16 BodySize
    {
        get
        {
            return (ushort)(sizeof(uint) + sizeof(long));
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        // header
        bw.Write(sid);
        bw.Write(userKey);
    }
}
