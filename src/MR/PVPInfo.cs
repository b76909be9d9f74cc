/*
 * Reads a 16-byte PVP status: an int score, a short battle count, an int rank UID and ranking, a
 * signed percentage byte and a last-season reward flag.
 */
using System.IO;

namespace MR
{
    public class PVPInfo
    {
        public int score { get; set; }                      //  4
        public short battleCount { get; set; }              //  2
        public int rankUID { get; set; }                    //  4
        public int ranking { get; set; }                    //  4
        public sbyte rankingPercentage { get; set; }        //  1
        public bool lastSeasonReward { get; set; }          //  1

        public static int Size
        {
            get
            {
                return 16;
            }
        }

        public void FromStream(BinaryReader br)
        {
            score = br.ReadInt32();
            battleCount = br.ReadInt16();
            rankUID = br.ReadInt32();
            ranking = br.ReadInt32();
            // ReadSByte keeps the byte signed, so any value from -128 to 127 can appear.
            rankingPercentage = br.ReadSByte();
            lastSeasonReward = br.ReadBoolean();
        }
    }
}
