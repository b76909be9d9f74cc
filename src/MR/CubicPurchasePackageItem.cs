/*
 * Reads a 9-byte package entry that links a cubic price ID and a package item ID to an item type,
 * item ID and count. Size adds the two ID bytes, the type byte, the short and the int.
 */
using System.IO;

namespace MR
{
    public class CubicPurchasePackageItem
    {
        public byte cubicPriceID { get; set; }                      //  1
        public byte packageItemID { get; set; }                     //  1
        public ItemType itemType { get; set; }                      //  1
        public short itemID { get; set; }                           //  2
        public int itemCount { get; set; }                          //  4

        public static int Size
        {
            get
            {
                return 2 + 1 + 2 + 4;
            }
        }

        public void FromStream(BinaryReader br)
        {
            cubicPriceID = br.ReadByte();
            packageItemID = br.ReadByte();
            itemType = (ItemType)br.ReadByte();
            itemID = br.ReadInt16();
            itemCount = br.ReadInt32();
        }

    }
}
