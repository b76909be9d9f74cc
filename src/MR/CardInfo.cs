/*
 * Fills a card record from a 19-byte binary layout. It reads type, ID, level and reinforce level,
 * then two fixed runs of three shorts each for gems and enchanted gems, then a registered byte and
 * a transformed flag.
 */
using System.IO;

namespace MR
{
    public class CardInfo
    {
        public ItemType itemType { get; set; }
        public short id { get; set; }
        public byte level { get; set; }
        public byte reinforceLevel { get; set; }
        public short[] gems { get; set; }
        public short[] enchantedGems { get; set; }         // 젬 각인
        public byte registered { get; set; }
        public bool transformed { get; set; }

        public static int Size
        {
            get
            {
                return 19;
            }
        }

        public void FromStream(BinaryReader br)
        {
            itemType = (ItemType)br.ReadByte();
            id = br.ReadInt16();
            level = br.ReadByte();
            reinforceLevel = br.ReadByte();

            // Both gem arrays are allocated fresh at length 3 on every read, so 12 of the 19 bytes
            // go to these two loops.
            gems = new short[3];
            for (int i = 0; i < 3; ++i)
            {
                gems[i] = br.ReadInt16();
            }
            enchantedGems = new short[3];
            for (int i = 0; i < 3; ++i)
            {
                enchantedGems[i] = br.ReadInt16();
            }
            registered = br.ReadByte();
            transformed = br.ReadBoolean();
        }
    }
}
