/*
 * Registers a deck for a part-time slot. The old deck and the new deck follow the slot id, so the
 * previous and the replacement entries arrive in one message.
 */
using System.IO;

public class PKT_MR_CS_REGISTER_PART_TIME_DECK : MRProtocol_CS
{
    public byte partTimeid { get; set; }
    public MR.SlotInfo[] oldDeck { get; set; }
    public MR.SlotInfo[] newDeck { get; set; }

    public PKT_MR_CS_REGISTER_PART_TIME_DECK()
        : base((ushort)MR_PROTOCOL.REGISTER_PART_TIME_DECK)
    {
    }

    protected override ushort BodySize
    {
        // Six slots are counted for each deck, so both arrays are expected to hold six entries; 13
        // is 12 for sid and userKey plus 1 for partTimeid.
        get { return (ushort)(13 + MR.SlotInfo.Size * 6 + MR.SlotInfo.Size * 6); }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
        bw.Write(this.partTimeid);
        // Each slot is written as a type byte followed by its item uid; a null deck throws here.
        foreach (var slot in oldDeck)
        {
            bw.Write((byte)slot.itemType);
            bw.Write(slot.itemuid);
        }
        foreach (var slot in newDeck)
        {
            bw.Write((byte)slot.itemType);
            bw.Write(slot.itemuid);
        }
    }

    protected override void DerializeBody(BinaryReader br)
    {
        throw new System.NotImplementedException();
    }
}
