/*
 * Reads gem socket prices: sid, a one-byte count and that many MR.GemSocketPrice entries, in
 * order.
 */
using System.IO;

public class PKT_MR_SC_GET_GEM_SOCKET_PRICE : MRProtocol
{
    public MR.GemSocketPrice[] gemSocketPrice { get; set; }
    public PKT_MR_SC_GET_GEM_SOCKET_PRICE() : base(19)
    {
    }
    /// <summary>
    /// 5 = 4 sid + 1 count, and each price adds MR.GemSocketPrice.Size; a count of zero leaves an
    /// empty array.
    /// </summary>
    protected override ushort BodySize
    { get { return (ushort)(5 + gemSocketPrice.Length * MR.GemSocketPrice.Size); } }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        byte priceCount = br.ReadByte();
        gemSocketPrice = new MR.GemSocketPrice[priceCount];
        // Each FromStream must consume exactly one entry, or the next entry starts at the wrong
        // byte.
        for (int i = 0; i < priceCount; ++i)
        {
            gemSocketPrice[i] = new MR.GemSocketPrice();
            gemSocketPrice[i].FromStream(br);
        }
    }
}
