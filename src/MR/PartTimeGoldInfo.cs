/*
 * Reads a 7-byte entry: a one-byte ID, a four-byte gold amount and a two-byte goldLeftSec value,
 * in that order.
 */
using System.IO;

namespace MR
{
    public class PartTimeGoldInfo
    {
        public byte id { get; set; }                // 1
        public int gold { get; set; }               // 4
        public short goldLeftSec { get; set; }      // 2

        public static int Size
        {
            get
            {
                return 7;
            }
        }

        public void FromStream(BinaryReader br)
        {
            id = br.ReadByte();
            gold = br.ReadInt32();
            goldLeftSec = br.ReadInt16();
        }
    }
}
