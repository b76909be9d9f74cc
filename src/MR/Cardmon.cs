/*
 * Holds one cardmon record and fills it from a 25-byte binary layout. The constructor gives level
 * 1, gem slots 0, -1, -1 and zero for the rest.
 */
using System.IO;

namespace MR
{
    public class Cardmon
    {
        public long uid { get; set; }
        public short id { get; set; }
        public byte level { get; set; }
        public byte reinforceLevel { get; set; }
        public int exp { get; set; }
        public byte reinforcePoint { get; set; }
        public short[] gems { get; set; }
        public byte registered { get; set; }
        public bool transformed { get; set; }

        public static int Size { get { return 25; } }

        public Cardmon()
        {
            uid = 0;
            id = 0;
            level = 1;
            reinforceLevel = 0;
            exp = 0;
            reinforcePoint = 0;
            gems = new short[3];
            gems[0] = 0;
            gems[1] = -1;
            gems[2] = -1;
            registered = 0;
            transformed = false;
        }

        /// <summary>
        /// FromStream overwrites every field, including a new gems array, so the constructor's
        /// defaults remain only on instances that are never read.
        /// </summary>
        public void FromStream(BinaryReader br)
        {
            uid = br.ReadInt64();
            id = br.ReadInt16();
            level = br.ReadByte();
            reinforceLevel = br.ReadByte();
            exp = br.ReadInt32();
            reinforcePoint = br.ReadByte();
            gems = new short[3];
            for (int i = 0; i < 3; ++i)
            {
                gems[i] = br.ReadInt16();
            }

            registered = br.ReadByte();
            // ReadBoolean consumes one byte and yields true for any nonzero value.
            transformed = br.ReadBoolean();
        }
    }
}
