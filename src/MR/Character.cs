/*
 * Holds one character record and fills it from a 24-byte layout. The layout matches Cardmon's
 * except that it ends after the registered byte, with no transformed flag.
 */
using System.IO;

namespace MR
{
    public class Character
    {
        public long uid { get; set; }
        public short id { get; set; }
        public byte level { get; set; }
        public byte reinforceLevel { get; set; }
        public int exp { get; set; }
        public byte reinforcePoint { get; set; }
        public short[] gems { get; set; }
        public byte registered { get; set; }

        public static int Size { get { return 24; } }

        /// <summary>
        /// Defaults are level 1, gem slots 0, -1, -1 and zero elsewhere; FromStream replaces all of
        /// them.
        /// </summary>
        public Character()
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
        }

        public void FromStream(BinaryReader br)
        {
            uid = br.ReadInt64();
            id = br.ReadInt16();
            level = br.ReadByte();
            reinforceLevel = br.ReadByte();
            exp = br.ReadInt32();
            reinforcePoint = br.ReadByte();
            // Three shorts, six bytes in all, are read in order into a fresh array.
            gems = new short[3];
            for(int i=0;i<3;++i)
            {
                gems[i] = br.ReadInt16();
            }

            registered = br.ReadByte();
        }
    }
}
