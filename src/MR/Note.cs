/*
 * Reads a 141-byte note: an eight-byte key, a type byte, a 19-byte sender, a 101-byte message and
 * six shorts of sent time. Both strings come from NUL-padded UTF-8 fields.
 */
using System;
using System.IO;

using System.Text;

namespace MR
{
    public class Note
    {
        public long key { get; set; }
        public NoteType noteType { get; set; }      //  1
        public String sender { get; set; }          // 19
        public String message { get; set; }         // 101
        public short[] sentTime { get; set; }       // 12

        public static int Size
        {
            get
            {
                return 8 + 1 + 19 + 101 + 12;
            }
        }

        public void FromStream(BinaryReader br)
        {
            key = br.ReadInt64();
            noteType = (NoteType)br.ReadByte();

            // Both text fields are NUL-padded. A message with no NUL makes Substring(0, -1) throw;
            // a sender with none is kept whole.
            byte[] bySender = br.ReadBytes(19);
            sender = Encoding.UTF8.GetString(bySender);
            // A sender that starts with NUL becomes an empty string.
            sender = sender.Split('\0')[0];

            byte[] byMessage = br.ReadBytes(101);
            message = Encoding.UTF8.GetString(byMessage);
            message = message.Substring(0, message.IndexOf('\0'));

            // The six shorts fill the last 12 bytes, and the array is allocated again on each
            // read.
            sentTime = new short[6];
            for (int i = 0; i < 6; ++i)
            {
                sentTime[i] = br.ReadInt16();
            }
        }
    }
}
