/*
 * Reads a 27-byte raid participant row: a 19-byte NUL-padded UTF-8 nickname, a two-byte character
 * ID, a four-byte total damage and a two-byte attack count.
 */
using System;
using System.IO;

using System.Text;

namespace MR
{
    public class UserRaidInfo
    {
        public String nickName { get; set; }                // 19
        public short characterID { get; set; }              //  2
        public int totalDamage { get; set; }                // 4
        public short attackCount { get; set; }              // 2

        public static int Size
        {
            get
            {
                return 19 + 2 + 4 + 2;
            }
        }

        public void FromStream(BinaryReader br)
        {
            // Decoded as UTF-8 and cut at the first NUL. Without one, the whole field is kept.
            byte[] byNickName = br.ReadBytes(19);
            nickName = Encoding.UTF8.GetString(byNickName);
            // A nickname that starts with NUL becomes an empty string.
            nickName = nickName.Split('\0')[0];
            // The three numbers follow directly after the 19 name bytes and are read
            // little-endian.
            characterID = br.ReadInt16();
            totalDamage = br.ReadInt32();
            attackCount = br.ReadInt16();
        }
    }
}
