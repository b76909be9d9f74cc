/*
 * Builds a packet that carries only the sid and userKey header: 4 + 8 = 12 bytes, with no body
 * fields of its own.
 */
using System;
using System.IO;

public class PKT_MR_CS_GAME_NOTICE : MRProtocol_CS
{
    public PKT_MR_CS_GAME_NOTICE() : base((ushort)MR_PROTOCOL.GAME_NOTICE)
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
