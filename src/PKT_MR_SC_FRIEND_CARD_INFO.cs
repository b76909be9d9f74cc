/*
 * Reads a friend's cards: sid, a one-byte count, then that many MR.CardInfo entries, each read by
 * its own FromStream.
 */
using System.IO;

public class PKT_MR_SC_FRIEND_CARD_INFO : MRProtocol
{
    public MR.CardInfo[] cardList { get; set; }

    public PKT_MR_SC_FRIEND_CARD_INFO() : base(26)
    {
    }
    /// <summary>
    /// Two cards give 4 + 2 * MR.CardInfo.Size.
    /// </summary>
    protected override ushort BodySize
    { get { return (ushort)(4 + MR.CardInfo.Size * cardList.Length); } }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        byte cardCount = br.ReadByte();
        cardList = new MR.CardInfo[cardCount];
        for (int i = 0; i < cardCount; ++i)
        {
            cardList[i] = new MR.CardInfo();
            cardList[i].FromStream(br);
        }
    }
}
