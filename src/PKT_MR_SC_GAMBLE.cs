/*
 * Reads a gamble reply: the gold, cubic and social point values, then the items won, whose type
 * decides which of three arrays is filled. Every item is an 8-byte UID followed by a 2-byte ID,
 * whatever its type, so the byte layout does not depend on the type.
 */
using System.IO;

public class PKT_MR_SC_GAMBLE : MRProtocol
{
    public int gold { get; set; }
    public int cubic { get; set; }
    public short socialPoint { get; set; }
    public MR.ItemType itemType { get; set; }
    public MR.Character[] characters { get; set; }
    public MR.Cardmon[] cardmons { get; set; }
    public MR.Gem[] gems { get; set; }
    public PKT_MR_SC_GAMBLE() : base(11)
    {
    }
    /// <summary>
    /// 16 = 4 sid + 4 gold + 4 cubic + 2 social point + 1 type + 1 count, and each item adds 10;
    /// three cardmons give 46.
    /// </summary>
    protected override ushort BodySize
    { get { return (ushort)(16 + 10 * characters.Length + 10 * cardmons.Length + 10 * gems.Length); } }
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        gold = br.ReadInt32();
        cubic = br.ReadInt32();
        socialPoint = br.ReadInt16();
        itemType = (MR.ItemType)br.ReadByte();

        var itemCount = br.ReadByte();
        // Only the array for the received type is created; the other two keep their prior values,
        // which are null on a new instance.
        switch (itemType)
        {
            case MR.ItemType.Character:
                characters = new MR.Character[itemCount];
                break;
            case MR.ItemType.Cardmon:
                cardmons = new MR.Cardmon[itemCount];
                break;
            case MR.ItemType.Gem:
                gems = new MR.Gem[itemCount];
                break;
        }

        // If itemType matches none of the three cases, the loop still reads 10 bytes per item, so
        // the reader ends in the same place, but nothing is stored.
        for (int i = 0; i < itemCount; ++i)
        {
            var itemUID = br.ReadInt64();
            var itemID = br.ReadInt16();

            switch (itemType)
            {
                case MR.ItemType.Character:
                    characters[i] = new MR.Character();
                    characters[i].uid = itemUID;
                    characters[i].id = itemID;
                    break;
                case MR.ItemType.Cardmon:
                    cardmons[i] = new MR.Cardmon();
                    cardmons[i].uid = itemUID;
                    cardmons[i].id = itemID;
                    break;
                case MR.ItemType.Gem:
                    gems[i] = new MR.Gem();
                    gems[i].uid = itemUID;
                    gems[i].id = itemID;
                    break;
            }
        }
    }
}
