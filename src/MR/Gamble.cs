/*
 * Reads a 12-byte gamble entry: ID and buy type bytes, a four-byte price, then item type, min and
 * max grade, count and image index bytes, and a one-byte event flag.
 */
using System.IO;

namespace MR
{
    public class Gamble
    {
        public byte id { get; set; }
        public BuyType buyType { get; set; }
        public int price { get; set; }
        public ItemType itemType { get; set; }
        public byte minGrade { get; set; }
        public byte maxGrade { get; set; }
        public byte count { get; set; }
        public byte imageIndex { get; set; }
        public bool bEvent { get; set; }

        public static int Size
        {
            get
            {
                return 12;
            }
        }

        public void FromStream(BinaryReader br)
        {
            id = br.ReadByte();
            buyType = (BuyType)br.ReadByte();
            price = br.ReadInt32();
            itemType = (ItemType)br.ReadByte();
            minGrade = br.ReadByte();
            maxGrade = br.ReadByte();
            count = br.ReadByte();
            imageIndex = br.ReadByte();
            // Any nonzero byte reads as true.
            bEvent = br.ReadBoolean();
        }
    }
}
