/*
 * Reads a battle start reply: sid, a notOpened flag, two Int16 values, a 19-byte rival nickname,
 * the rival's Int32 score, then a one-byte count of MR.CardInfo records. Each record is parsed in
 * turn by its own FromStream, so the card list starts at a fixed offset.
 */
using System;
using System.Text;

public class PKT_MR_SC_PVP_EVENT_BATTLE_START : MRProtocol
{
    public bool notOpened { get; set; }
    public short bp { get; set; }
    public short bpLeftSeconds { get; set; }
    public string rivalNickName { get; set; }
    public int rivalScore { get; set; }
    public MR.CardInfo[] rivalCardList { get; set; }

    public PKT_MR_SC_PVP_EVENT_BATTLE_START() : base((ushort)MR_PROTOCOL.PVP_EVENT_BATTLE_START)
    {
    }

    protected override UInt16 BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();
        this.notOpened = br.ReadBoolean();
        this.bp = br.ReadInt16();
        this.bpLeftSeconds = br.ReadInt16();

        // The nickname field is a fixed 19 bytes. Decoding all of it and keeping the text before
        // the first NUL drops the padding: "Bob" plus 16 zero bytes yields "Bob". If there is no
        // NUL, the whole 19 bytes are kept.
        byte[] rivalNickNameInBytes = br.ReadBytes(19);
        this.rivalNickName = Encoding.UTF8.GetString(rivalNickNameInBytes);
        this.rivalNickName = rivalNickName.Split('\0')[0];

        this.rivalScore = br.ReadInt32();
        byte rivalCardListLength = br.ReadByte();
        this.rivalCardList = new MR.CardInfo[rivalCardListLength];
        for (int i = 0; i < rivalCardListLength; ++i)
        {
            this.rivalCardList[i] = new MR.CardInfo();
            this.rivalCardList[i].FromStream(br);
        }
    }
}
