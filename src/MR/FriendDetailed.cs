/*
 * Reads a 59-byte friend record: a NUL-padded 19-byte UTF-8 nickname, a special flag byte, three
 * arrays of six shorts each, then a character ID and a level.
 */
using System;
using System.IO;

using System.Text;

namespace MR
{
    public class FriendDetailed
    {
        public String nickName { get; set; }                // 19
        public byte isSpecial { get; set; }                 //  1
        public short[] lastLoginTime { get; set; }          // 12
        public short[] lastSentTime { get; set; }           // 12
        public short[] lastSummonedTime { get; set; }       // 12
        public short characterID { get; set; }              //  2
        public byte characterLevel { get; set; }            //  1

        public static int Size
        {
            get
            {
                return 19 + 1 + 12 + 12 +12 + 2 + 1;
            }
        }

        public void FromStream(BinaryReader br)
        {
            // The 19-byte nickname is cut at its NUL terminator; with none, all 19 bytes form the
            // name.
            byte[] byNickName = br.ReadBytes(19);
            nickName = Encoding.UTF8.GetString(byNickName);
            // Split keeps only the text before the first NUL, so a field that starts with NUL
            // gives an empty name.
            nickName = nickName.Split('\0')[0];
            isSpecial = br.ReadByte();

            // Each of these three arrays takes 12 bytes, and Size counts them as 12 + 12 + 12, so
            // changing an array length means changing Size too.
            lastLoginTime = new short[6];
            for (int i = 0; i < 6; ++i)
            {
                lastLoginTime[i] = br.ReadInt16();
            }

            lastSentTime = new short[6];
            for (int i = 0; i < 6; ++i)
            {
                lastSentTime[i] = br.ReadInt16();
            }

            lastSummonedTime = new short[6];
            for (int i = 0; i < 6; ++i)
            {
                lastSummonedTime[i] = br.ReadInt16();
            }

            characterID = br.ReadInt16();
            characterLevel = br.ReadByte();
        }
    }
}
