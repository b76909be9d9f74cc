using System;
using System.IO;

using System.Text;

namespace MR
{
    /// <summary>
    /// 23 bytes: 19-byte nickname + 4-byte total score.
    /// </summary>
    public class WorldBossRankingInfo
    {
        public String nickName { get; set; }                // 19
        public int totalScore { get; set; }                      //  4

        public static int Size
        {
            get
            {
                return 19 + 4;
            }
        }

        public void FromStream(BinaryReader br)
        {
            // The 19-byte field is decoded as UTF-8 and cut at the first NUL. Without a NUL it
            // is kept whole.
            byte[] byNickName = br.ReadBytes(19);
            nickName = Encoding.UTF8.GetString(byNickName);
            nickName = nickName.Split('\0')[0];
            totalScore = br.ReadInt32();
        }

    }
}
