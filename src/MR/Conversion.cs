/*
 * Reads a 9-byte conversion entry: type, grade and buy type as single bytes, then a four-byte
 * price and a two-byte upgrade chance, all little-endian as BinaryReader reads them.
 */
using System.IO;

namespace MR
{
    public class Conversion
    {
        public ItemType type { get; set; }              // 1
        public Grade grade { get; set; }                // 1
        public BuyType buyType { get; set; }            // 1
        public int buyPrice { get; set; }               // 4
        public short upgradeChance { get; set; }        // 2

        public static int Size
        {
            get
            {
                return 9;
            }
        }

        public void FromStream(BinaryReader br)
        {
            type = (ItemType)br.ReadByte();
            grade = (Grade)br.ReadByte();
            buyType = (BuyType)br.ReadByte();
            buyPrice = br.ReadInt32();
            upgradeChance = br.ReadInt16();
        }
    }
}
