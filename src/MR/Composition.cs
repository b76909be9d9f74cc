/*
 * Reads an 8-byte composition price entry: item type, current grade, required material count and
 * buy type, one byte each, followed by a four-byte little-endian price.
 */
using System.IO;

namespace MR
{
    public class Composition
    {
        public ItemType itemType { get; set; }
        public Grade curGrade { get; set; }
        public byte reqMaterialCount { get; set; }
        public BuyType buyType { get; set; }
        public int buyPrice { get; set; }

        public static int Size
        {
            get
            {
                return 8;
            }
        }

        public void FromStream(BinaryReader br)
        {
            itemType = (ItemType)br.ReadByte();
            curGrade = (Grade)br.ReadByte();
            reqMaterialCount = br.ReadByte();
            buyType = (BuyType)br.ReadByte();
            buyPrice = br.ReadInt32();
        }
    }
}
