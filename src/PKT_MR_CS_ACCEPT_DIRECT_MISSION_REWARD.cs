/*
 * Writes an outgoing packet made of sid, userKey and a two-byte missionID, in that order, as
 * SerializeBody lays them out.
 */
using System;
using System.IO;

public class PKT_MR_CS_ACCEPT_DIRECT_MISSION_REWARD : MRProtocol_CS
{
    public Int16 missionID { get; set; }

    public PKT_MR_CS_ACCEPT_DIRECT_MISSION_REWARD() : base((ushort)MR_PROTOCOL.ACCEPT_DIRECT_MISSION_REWARD)
    {

    }

    protected override UInt16 BodySize
    {
        get
        {
            // 4 + 8 + 2 = 14 bytes, one term per write below, so a change to missionID's type must
            // change this sum too.
            return (ushort)(sizeof(uint) + sizeof(long) + sizeof(short));
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        // header
        bw.Write(sid);
        bw.Write(userKey);

        // body
        bw.Write(missionID);
    }
}
