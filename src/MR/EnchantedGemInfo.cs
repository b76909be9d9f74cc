/*
 * Reads a 12-byte enchant record: item type, an eight-byte UID, a slot byte and a gem ID. Unlike
 * its neighbours it exposes no Size.
 */
using System.IO;

namespace MR
{
    public class EnchantedGemInfo
    {
        public ItemType type { get; set; }     //  1
        public long uid { get; set; }          //  8
        public byte slot { get; set; }         //  1
        public short gemID { get; set; }       //  2 

        public void FromStream(BinaryReader br)
        {
            type = (ItemType)br.ReadByte();
            uid = br.ReadInt64();
            slot = br.ReadByte();
            gemID = br.ReadInt16();
        }
    }
}
