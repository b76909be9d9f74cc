/*
 * Writes a request whose body is just the base sid and userKey, which accounts for the constant
 * 12-byte BodySize.
 */
using System;
using System.IO;

public class PKT_MR_CS_PVP_EVENT_REWARD_LIST : MRProtocol_CS
{
    public PKT_MR_CS_PVP_EVENT_REWARD_LIST() : base((ushort)MR_PROTOCOL.PVP_EVENT_REWARD_LIST)
    {
    }

    protected override UInt16 BodySize
    {
        get { return 12; }
    }

    protected override void SerializeBody(System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
    }
}
