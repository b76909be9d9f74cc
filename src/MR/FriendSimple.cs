/*
 * Reads a 34-byte friend summary: 19 bytes of UTF-8 nickname cut at its first NUL, six shorts of
 * last login time, a character ID and a level byte. It is a shorter form of FriendDetailed's
 * layout, without the special flag and the two other time arrays.
 */
using System;
using System.IO;

using System.Text;

namespace MR
{
    public class FriendSimple
    {
        public String nickName { get; set; }                // 19
        public short[] lastLoginTime { get; set; }          // 12
        public short characterID { get; set; }              //  2
        public byte characterLevel { get; set; }            //  1
        
        public static int Size
        {
            get
            {
                return 19 + 12 + 2 + 1;
            }
        }

        public void FromStream(BinaryReader br)
        {
            // The nickname field is padded with NULs. If none of the 19 bytes is NUL, all 19 form
            // the name.
            byte[] byNickName = br.ReadBytes(19);
            nickName = Encoding.UTF8.GetString(byNickName);
            nickName = nickName.Split('\0')[0];
            lastLoginTime = new short[6];
            for (int i = 0; i < 6; ++i)
            {
                lastLoginTime[i] = br.ReadInt16();
            }

            characterID = br.ReadInt16();
            characterLevel = br.ReadByte();
        }
    }
}
