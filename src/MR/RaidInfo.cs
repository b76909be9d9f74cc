/*
 * Reads an 87-byte raid record. It holds a 19-byte opener name, boss ID, state and HP, six shorts
 * of expire time, element, max HP and play time. It then has the reader's own damage, attack count
 * and ranking, and five seven-byte RewardSet entries.
 */
using System;
using System.IO;

using System.Text;

namespace MR
{
    public class RaidInfo
    {
        public String openerName { get; set; }          // 19
        public short bossid { get; set; }               // 2
        public RaidBossState bossState { get; set; }    // 1
        public int hp { get; set; }                     // 4
        public short[] expireTime { get; set; }         // 12
        public Element element { get; set; }            // 1
        public int maxHP { get; set; }                  // 4
        public short playTime { get; set; }             // 2
        public int myTotalDamage { get; set; }          //  4
        public short myAttackCount { get; set; }        //  2
        public byte myRanking { get; set; }             //  1
        public RewardSet[] reward { get; set; }         // 7 * 5 = 35

        public static int Size
        {
            get
            {
                // 52 is the sum in the trailing comment; with RewardSet.Size at 7 the total is 52
                // + 35 = 87.
                return 52 + RewardSet.Size*5; //19 + 2 + 1 + 4 + 12 + 1 + 4 + 2 + 4 + 2 + 1
            }
        }

        public void FromStream(BinaryReader br)
        {
            // The opener name is cut at a NUL within its 19 bytes, or kept whole without one.
            byte[] byOpenName = br.ReadBytes(19);
            openerName = Encoding.UTF8.GetString(byOpenName);
            openerName = openerName.Split('\0')[0];
            bossid = br.ReadInt16();
            bossState = (RaidBossState)br.ReadByte();
            hp = br.ReadInt32();

            expireTime = new short[6];
            for (int i = 0; i < 6; ++i)
            {
                expireTime[i] = br.ReadInt16();
            }
            // Element is read after the expire time, apart from the other boss fields, because
            // that is the order in the stream.
            element = (Element)br.ReadByte();
            maxHP = br.ReadInt32();
            playTime = br.ReadInt16();
            myTotalDamage = br.ReadInt32();
            myAttackCount = br.ReadInt16();
            myRanking = br.ReadByte();
            // The five rewards are read back to back from the same reader, each one consuming
            // RewardSet.Size bytes.
            reward = new RewardSet[5];
            for (int i = 0; i < 5; ++i)
            {
                reward[i] = new RewardSet();
                reward[i].FromStream(br);
            }
        }
    }
}
