/*
 * Reads a 7-byte item entry: a type byte, then a two-byte ID, then a four-byte count. This is the
 * same layout RewardSet reads.
 */
using System.IO;

namespace MR
{
    public class ItemInfo
    {
        public ItemType itemType { get; set; }      // 1
        public short itemID { get; set; }           // 2
        public int itemCount { get; set; }          // 4

        public static int Size
        {
            get
            {
                return 7;
            }
        }

        public void FromStream(BinaryReader br)
        {
            itemType = (ItemType)br.ReadByte();
            itemID = br.ReadInt16();
            itemCount = br.ReadInt32();
        }
    }
}
