/*
 * Parses the server's reply to registering a part-time deck: the slot's wage, gold and bonus
 * state, then six bonus times and the six registered slots. Every field has a fixed width and is
 * read in stream order.
 */
using System.IO;

public class PKT_MR_SC_REGISTER_PART_TIME_DECK : MRProtocol
{
    public byte partTimeid { get; set; }
    public int newWage { get; set; }
    public int gold { get; set; }
    public short goldLeftSec { get; set; }
    public bool onBonus { get; set; }
    public short[] getBonusTime { get; set; }
    public MR.SlotInfo[] registeredDeck { get; set; }

    public PKT_MR_SC_REGISTER_PART_TIME_DECK()
        : base((ushort)MR_PROTOCOL.REGISTER_PART_TIME_DECK)
    {
    }

    protected override ushort BodySize
    {
        get
        {
            return 0;
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        throw new System.NotImplementedException();
    }

    protected override void DerializeBody(BinaryReader br)
    {
        // The slots are preceded by 28 bytes: sid 4, partTimeid 1, newWage 4, gold 4, goldLeftSec
        // 2, onBonus 1, and 12 for the six Int16 bonus times.
        this.sid = br.ReadUInt32();
        this.partTimeid = br.ReadByte();
        this.newWage = br.ReadInt32();
        this.gold = br.ReadInt32();
        this.goldLeftSec = br.ReadInt16();
        this.onBonus = br.ReadBoolean();

        this.getBonusTime = new short[6];
        for (int i = 0; i < 6; ++i)
            this.getBonusTime[i] = br.ReadInt16();

        // Exactly six slots are read, matching the six per deck in the register request.
        this.registeredDeck = new MR.SlotInfo[6];
        for (int i = 0; i < 6; ++i)
        {
            this.registeredDeck[i] = new MR.SlotInfo();
            this.registeredDeck[i].FromStream(br);
        }
    }
}
