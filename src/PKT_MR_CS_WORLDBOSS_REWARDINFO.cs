/*
 * Writes a request whose body holds nothing past the base sid and userKey, hence the fixed 12-byte
 * BodySize.
 */
using System;

public class PKT_MR_CS_WORLDBOSS_REWARDINFO : MRProtocol_CS
{
    public PKT_MR_CS_WORLDBOSS_REWARDINFO() : base((ushort)MR_PROTOCOL.WORLDBOSS_REWARDINFO)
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
