/*
 * Reads one 11-byte record from a binary stream: a one-byte item type, an eight-byte UID and a
 * two-byte item ID, in that order.
 */
using System.IO;

namespace MR
{
    public class AddedItem
    {
        public ItemType itemType { get; set; }              //  1
        public long itemUID { get; set; }                   //  8
        public short itemID { get; set; }                   //  2

        public static int Size
        {
            get
            {
                return 11;
            }
        }

        public void FromStream(BinaryReader br)
        {
            itemType = (ItemType)br.ReadByte();
            itemUID = br.ReadInt64();
            itemID = br.ReadInt16();
        }
    }
}
