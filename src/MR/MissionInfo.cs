/*
 * Two record readers. MissionTypeInfo pairs a type byte with a fixed 65-byte message, and
 * MissionInfo reads 13 bytes of mission state followed by one embedded RewardSet, so its Size is
 * 13 + 7 = 20.
 */
using System;
using System.IO;

using System.Text;

namespace MR
{
    public class MissionTypeInfo
    {
        public MissionType type { get; set; }      // 1
        public String msg { get; set; }            // 65

        public static int Size
        {
            get
            {
                return 66;
            }
        }

        public void FromStream(BinaryReader br)
        {
            type = (MissionType)br.ReadByte();
            byte[] byMsg = br.ReadBytes(65);
            msg = Encoding.UTF8.GetString(byMsg);
            // The message must hold a NUL within its 65 bytes; without one, IndexOf gives -1 and
            // Substring throws.
            msg = msg.Substring(0, msg.IndexOf('\0'));
        }
    }

    public class MissionInfo
    {
        public short id { get; set; }               // 2
        public MissionType type { get; set; }       // 1
        public MissionProperty property { get; set; }   //1
        public int count { get; set; }              // 4 
        public bool accepted { get; set; }          // 1
        public int missionCount { get; set; }       // 4 
        public RewardSet reward { get; set; }       

        public static int Size
        {
            get
            {
                return 13 + RewardSet.Size;
            }
        }

        public void FromStream(BinaryReader br)
        {
            id = br.ReadInt16();
            type = (MissionType)br.ReadByte();
            property = (MissionProperty)br.ReadByte();
            count = br.ReadInt32();
            accepted = br.ReadBoolean();
            missionCount = br.ReadInt32();
            // The reward is read last from the same reader, so it consumes the 7 bytes right after
            // missionCount.
            reward = new RewardSet();
            reward.FromStream(br);
        }
    }
}
