/*
 * Reads a 7-byte reinforce price entry (1 + 1 + 1 + 4): grade, current reinforce level and buy
 * type as single bytes, then a four-byte price.
 */
using System.IO;

namespace MR
{
    public class Reinforce
    {
        public Grade grade { get; set; }
        public byte curReinforceLevel { get; set; }
        public BuyType buyType { get; set; }
        public int buyPrice { get; set; }

        public static int Size
        {
            get
            {
                return 7;
            }
        }

        public void FromStream(BinaryReader br)
        {
            grade = (Grade)br.ReadByte();
            curReinforceLevel = br.ReadByte();
            buyType = (BuyType)br.ReadByte();
            buyPrice = br.ReadInt32();
        }
    }
}
