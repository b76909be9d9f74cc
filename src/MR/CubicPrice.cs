/*
 * Reads a 52-byte price entry: three single-byte fields, a fixed 41-byte product ID, then a
 * four-byte float price and two shorts. Size spells out that sum.
 */
using System;
using System.IO;

using System.Text;

namespace MR
{
    public class CubicPrice
    {
        public MarketType marketType { get; set; }                      //  1
        public byte cubicPriceID { get; set; }                          //  1
        public CubicPurchasePositionType purchasePosition { get; set; } //  1
        public String productID { get; set; }                           // 41
        public float price { get; set; }
        public short addCubic { get; set; }
        public short addVipPoint { get; set; }

        public static int Size
        {
            get
            {
                return 3 + 41 + 4 + 2 + 2;
            }
        }

        public void FromStream(BinaryReader br)
        {
            marketType = (MarketType)br.ReadByte();
            cubicPriceID = br.ReadByte();
            purchasePosition = (CubicPurchasePositionType)br.ReadByte();
            byte[] byProductId = br.ReadBytes(41);
            productID = Encoding.UTF8.GetString(byProductId);
            // The product ID must contain a NUL within its 41 bytes; without one, IndexOf returns
            // -1 and Substring throws. Any text after the first NUL is dropped.
            productID = productID.Substring(0, productID.IndexOf('\0'));
            price = br.ReadSingle();
            addCubic = br.ReadInt16();
            addVipPoint = br.ReadInt16();
        }

    }
}
