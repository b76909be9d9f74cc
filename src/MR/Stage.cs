/*
 * Reads a single two-byte stage ID from the stream.
 */
using System.IO;

namespace MR
{
    public class Stage
    {
        public short stageID { get; set; }

        public static int Size { get { return 2; } }

        public void FromStream(BinaryReader br)
        {
            stageID = br.ReadInt16();
        }
    }
}
