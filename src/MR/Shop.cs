/*
 * Reads an 11-byte shop entry: ID and buy type bytes, a four-byte price, an item type byte and a
 * four-byte count. Unlike ItemInfo, it carries no item ID.
 */
using System.IO;

namespace MR
{
    public class Shop
    {
        public byte id { get; set; }                    //  1
        public BuyType buyType { get; set; }            //  1
        public int buyPrice { get; set; }               //  4
        public ItemType itemType { get; set; }          //  1
        public int itemCount { get; set; }              //  4

        public static int Size
        {
            get
            {
                return 11;
            }
        }

        public void FromStream(BinaryReader br)
        {
            id = br.ReadByte();
            buyType = (BuyType)br.ReadByte();
            buyPrice = br.ReadInt32();
            itemType = (ItemType)br.ReadByte();
            itemCount = br.ReadInt32();
        }
    }
}
