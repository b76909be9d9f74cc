/*
 * Reads a 9-byte slot entry, a type byte followed by an eight-byte item UID. PartTimeInfo reads
 * six of them and counts SlotInfo.Size toward its own size.
 */
using System.IO;

namespace MR
{
    public class SlotInfo
    {
        public ItemType itemType { get; set; }      // 1
        public long itemuid { get; set; }           // 8

        public static int Size
        {
            get
            {
                return 9;
            }
        }

        public void FromStream(BinaryReader br)
        {
            itemType = (ItemType)br.ReadByte();
            itemuid = br.ReadInt64();
        }
    }
}
