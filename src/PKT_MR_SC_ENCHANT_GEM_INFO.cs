/*
 * Reads two tables indexed by ID. After sid come a last rate ID and a last price ID, then that
 * many one-byte rates and that many Int32 prices.
 */
using System;
using System.IO;

public class PKT_MR_SC_ENCHANT_GEM_INFO : MRProtocol
{
    public byte[] rates { get; set; }
    public Int32[] prices { get; set; }

    public PKT_MR_SC_ENCHANT_GEM_INFO() : base((ushort)MR_PROTOCOL.ENCHANT_GEM_INFO)
    {
    }

    protected override ushort BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();

        byte lastRateID = br.ReadByte();
        byte lastPriceID = br.ReadByte();
        // Each array is sized last ID + 1 and filled from index 1, so index 0 stays 0. For
        // example, lastRateID 3 gives four slots and reads three bytes.
        rates = new byte[lastRateID + 1];
        for(int i = 1; i <= lastRateID; ++i)
        {
            rates[i] = br.ReadByte();
        }
        prices = new Int32[lastPriceID + 1];
        for (int i = 1; i <= lastPriceID; ++i)
        {
            prices[i] = br.ReadInt32();
        }
    }
}
