using System;
using System.IO;

/// <summary>
/// Request to claim all mission rewards at once.
/// </summary>
public class PKT_MR_CS_ACCEPT_DIRECT_MISSION_REWARD_ALL : MRProtocol_CS
{
    public Byte ignoreOverflow { get; set; }

    public PKT_MR_CS_ACCEPT_DIRECT_MISSION_REWARD_ALL() : base((ushort)MR_PROTOCOL.ACCEPT_DIRECT_MISSION_REWARD_ALL)
    {

    }

    protected override UInt16 BodySize
    {
        get
        {
            // Declares the 12-byte header plus one extra byte for ignoreOverflow, which is
            // written after it.
            return (ushort)(sizeof(uint) + sizeof(long) + sizeof(byte));
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        // header
        bw.Write(sid);
        bw.Write(userKey);

        // body
        bw.Write(ignoreOverflow);
    }
}
