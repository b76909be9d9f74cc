/*
 * Reads a 5-byte socket price: a one-byte buy type followed by a four-byte little-endian price.
 */
using System.IO;

namespace MR
{
    public class GemSocketPrice
    {
        public BuyType buyType { get; set; }
        public int buyPrice { get; set; }

        public static int Size
        {
            get
            {
                return 5;
            }
        }

        public void FromStream(BinaryReader br)
        {
            buyType = (BuyType)br.ReadByte();
            buyPrice = br.ReadInt32();
        }
    }
}
