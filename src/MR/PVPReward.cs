/*
 * Reads a 16-byte PVP reward tier: a reward type byte, a start int and an end int, then the item
 * type, ID and count that go with that tier.
 */
using System.IO;

namespace MR
{
    public class PVPReward
    {
        public PVPRewardType pvpRewardType { get; set; }    //  1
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
            pvpRewardType = (PVPRewardType)br.ReadByte();
            // start and end are read as two independent ints and stored as read.
            start = br.ReadInt32();
            end = br.ReadInt32();
            itemType = (ItemType)br.ReadByte();
            itemID = br.ReadInt16();
            itemCount = br.ReadInt32();
        }
    }
}
