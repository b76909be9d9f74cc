/*
 * Reads a 31-byte ranking row: a 19-byte UTF-8 nickname trimmed at its first NUL, followed by
 * three four-byte integers for score, rank UID and ranking, in that order.
 */
using System;
using System.IO;

using System.Text;

namespace MR
{
    public class PVPRankingInfo
    {
        public String nickName { get; set; }                // 19
        public int score { get; set; }                      //  4
        public int rankUID { get; set; }                    //  4
        public int ranking { get; set; }                    //  4

        public static int Size
        {
            get
            {
                return 19 + 4 + 4 + 4;
            }
        }

        public void FromStream(BinaryReader br)
        {
            // The nickname is cut at a NUL within its 19 bytes, or kept whole without one.
            byte[] byNickName = br.ReadBytes(19);
            nickName = Encoding.UTF8.GetString(byNickName);
            nickName = nickName.Split('\0')[0];
            // The three ints are read little-endian right after the 19 nickname bytes.
            score = br.ReadInt32();
            rankUID = br.ReadInt32();
            ranking = br.ReadInt32();
        }

    }
}
