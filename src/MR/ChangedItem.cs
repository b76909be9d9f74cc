/*
 * Reads a 14-byte item-change record: a one-byte type, eight-byte UID, one-byte level and
 * four-byte experience, in exactly the order and byte counts noted beside each property.
 */
using System.IO;

namespace MR
{
    public class ChangedItem
    {
        public ItemType itemType { get; set; }              //  1
        public long itemUID { get; set; }                   //  8
        public byte itemLevel { get; set; }                 //  1
        public int itemExp { get; set; }                    //  4

        public static int Size
        {
            get
            {
                return 14;
            }
        }

        public void FromStream(BinaryReader br)
        {
            itemType = (ItemType)br.ReadByte();
            itemUID = br.ReadInt64();
            itemLevel = br.ReadByte();
            itemExp = br.ReadInt32();
        }
    }
}
