/*
 * Reads a 9-byte invite reward: a two-byte invite count, then a one-byte item type, a two-byte
 * item ID and a four-byte item count. No Size is defined.
 */
using System.IO;

namespace MR
{
    public class InviteReward
    {
        public short inviteCount { get; set; }                     //  2
        public ItemType itemType { get; set; }                                 //  1
        public short itemID { get; set; }                             //  2
        public int itemCount { get; set; }                                 //  4

        public void FromStream(BinaryReader br)
        {
            inviteCount = br.ReadInt16();
            itemType = (ItemType)br.ReadByte();
            itemID = br.ReadInt16();
            itemCount = br.ReadInt32();
        }
    }
}
