/*
 * Builds a packet that holds only the sid and userKey header, 12 bytes in all; SerializeBody
 * writes just those two values, in that order.
 */
using System;
using System.IO;

public class PKT_MR_CS_GUILD_DEFENSE_MEMBER_REWARD : MRProtocol_CS
{
    public PKT_MR_CS_GUILD_DEFENSE_MEMBER_REWARD()
        : base((ushort)MR_PROTOCOL.GUILD_DEFENSE_MEMBER_REWARD)
    {
    }

    protected override UInt16 BodySize
    {
        get
        {
            return sizeof(UInt32) + sizeof(long);
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
    }
}
