/*
 * Reads or writes a 10-byte gem record, an eight-byte UID followed by a two-byte ID. ToStream
 * writes in the same order FromStream reads.
 */
using System.IO;

namespace MR
{
    public class Gem
    {
        public long uid { get; set; }
        public short id { get; set; }

        public static int Size { get { return 10; } }

        public void FromStream(BinaryReader br)
        {
            uid = br.ReadInt64();
            id = br.ReadInt16();
        }

        public void ToStream(BinaryWriter bw)
        {
            bw.Write(uid);
            bw.Write(id);
        }


    }
}
