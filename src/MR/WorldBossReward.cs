/*
 * Reads a 16-byte world boss reward tier with the same layout as PVPReward: a type byte, start and
 * end ints, then item type, a two-byte ID and a four-byte count.
 */
using System.IO;

namespace MR
{
    public class WorldBossReward
    {
        public WorldBossRewardType rewardType { get; set; }    //  1
        public int start { get; set; }                      //  4
        public int end { get; set; }                        //  4
        public ItemType itemType { get; set; }              //  1
        public short itemID { get; set; }                   //  2
        public int itemCount { get; set; }                  //  4

        public static int Size
        {
            get
            {
                return 16;
            }
        }

        public void FromStream(BinaryReader br)
        {
            rewardType = (WorldBossRewardType)br.ReadByte();
            // start and end are read as two independent ints and stored as read.
            start = br.ReadInt32();
            end = br.ReadInt32();
            itemType = (ItemType)br.ReadByte();
            itemID = br.ReadInt16();
            itemCount = br.ReadInt32();
        }
    }
}
