/*
 * Reads a 97-byte post entry: an eight-byte key, a 19-byte sender, a 51-byte message, an attached
 * item's type, ID and count, then six shorts of expire time.
 */
using System;
using System.IO;

using System.Text;

namespace MR
{
    public class Post
    {
        public long key { get; set; }
        public String sender { get; set; }                  // 19
        public String message { get; set; }                 // 51
        public ItemType itemType { get; set; }              //  1
        public short itemID { get; set; }                   //  2
        public int itemCount { get; set; }                  //  4
        public short[] expireTime { get; set; }             // 12

        public static int Size
        {
            get
            {
                return 8 + 19 + 51 + 1 + 2 + 4 + 12;
            }
        }

        public void FromStream(BinaryReader br)
        {
            key = br.ReadInt64();

            byte[] bySender = br.ReadBytes(19);
            sender = Encoding.UTF8.GetString(bySender);
            // A sender with no NUL is kept whole; one that starts with NUL gives an empty string.
            sender = sender.Split('\0')[0];

            byte[] byMessage = br.ReadBytes(51);
            message = Encoding.UTF8.GetString(byMessage);
            // The message needs a NUL within its 51 bytes; without one, IndexOf returns -1 and
            // Substring throws.
            message = message.Substring(0, message.IndexOf('\0'));

            itemType = (ItemType)br.ReadByte();
            itemID = br.ReadInt16();
            itemCount = br.ReadInt32();

            expireTime = new short[6];
            for (int i = 0; i < 6; ++i)
            {
                expireTime[i] = br.ReadInt16();
            }
        }
    }
}
