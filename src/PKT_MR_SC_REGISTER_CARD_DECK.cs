/*
 * Reads the registered deck: sid followed by exactly 9 character UIDs and 18 cardmon UIDs, with no
 * count bytes, 4 + 72 + 144 = 220 bytes.
 */
using System;
using System.IO;

public class PKT_MR_SC_REGISTER_CARD_DECK : MRProtocol
{
    public Int64[] registeredCharacterUID { get; set; }
    public Int64[] registeredCardmonUID { get; set; }

    public PKT_MR_SC_REGISTER_CARD_DECK() : base(24)
    {
    }
    protected override ushort BodySize
    { get { return (ushort)(4 + 8 * registeredCharacterUID.Length + 8 * registeredCardmonUID.Length); } }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        // The counts are fixed here rather than read from the stream; the request class uses the
        // same 9 and 18 by default.
        registeredCharacterUID = new Int64[9];
        for (int i = 0; i < 9; ++i)
        {
            registeredCharacterUID[i] = 0;
            registeredCharacterUID[i] = br.ReadInt64();
        }
        registeredCardmonUID = new Int64[18];
        for (int i = 0; i < 18; ++i)
        {
            registeredCardmonUID[i] = 0;
            registeredCardmonUID[i] = br.ReadInt64();
        }
    }
}
