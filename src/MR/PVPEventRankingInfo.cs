/*
 * Reads a 33-byte event ranking row: a four-byte ranking, a 19-byte nickname, a four-byte score
 * and three shorts for battle, win and lose counts. No Size property is defined for it.
 */
using System;
using System.IO;

using System.Text;

namespace MR
{
    public class PVPEventRankingInfo
    {
        public int ranking { get; set; }                    // 4
        public String nickName { get; set; }                // 19
        public int score { get; set; }                      // 4
        public short battleCount { get; set; }              // 2
        public short winCount { get; set; }                 // 2
        public short loseCount { get; set; }                // 2

        public void FromStream(BinaryReader br)
        {
            ranking = br.ReadInt32();
            // The 19-byte nickname is cut at its NUL, or kept whole without one.
            byte[] byNickName = br.ReadBytes(19);
            nickName = Encoding.UTF8.GetString(byNickName);
            nickName = nickName.Split('\0')[0];
            score = br.ReadInt32();
            // The three counts are stored exactly as read.
            battleCount = br.ReadInt16();
            winCount = br.ReadInt16();
            loseCount = br.ReadInt16();
        }
    }
}
