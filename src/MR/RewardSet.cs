/*
 * Reads a 7-byte reward: a type byte, a two-byte ID and a four-byte count. MissionInfo, RaidInfo
 * and VipInfo embed it and compute their sizes from this Size.
 */
using System.IO;

namespace MR
{
    public class RewardSet
    {
        public ItemType itemType { get; set; }      // 1
        public short itemID { get; set; }           // 2
        public int itemCount { get; set; }          // 4

        public static int Size
        {
            get
            {
                return 7;
            }
        }

        public void FromStream(BinaryReader br)
        {
            itemType = (ItemType)br.ReadByte();
            itemID = br.ReadInt16();
            itemCount = br.ReadInt32();
        }
    }
}
