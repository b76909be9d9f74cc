/*
 * Reads a 68-byte VIP record: 33 bytes of grade, point and rate or bonus fields, then five
 * seven-byte RewardSet entries. The fields mix single bytes, shorts and boolean flags. FromStream
 * must read them in exactly the declared order, since each read advances the stream.
 */
using System.IO;

namespace MR
{
    public class VipInfo
    {
        public byte grade { get; set; }             // 1
        public int point { get; set; }              // 4
        public byte calendarGrade { get; set; }     //  1
        public short expRate { get; set; }          //  2
        public short dungeonGoldRate { get; set; }  //  2
        public short albaGoldRate { get; set; }     //  2
        public byte albalBonusMultiple { get; set; } //  1
        public short subFriendCoolTime { get; set; } //  2
        public byte addBattleSocialPoint { get; set; } //  1
        public short addReinforceRate { get; set; } //  2
        public short reinforceGoldRate { get; set; } //  2
        public short sellGoldRate { get; set; }     //  2
        public short addReinforcePoint { get; set; } //  2
        public byte addShopItemNum { get; set; }    //  1
        public byte addHeroGambleNum { get; set; }    //  1
        public byte addMonsterGambleNum { get; set; }    //  1
        public bool freeStageAtkItem { get; set; }  //  1
        public bool freeStageDefItem { get; set; }  //  1
        public bool freeStageAutoRootingItem { get; set; }  //  1
        public short setBuffRate { get; set; }      //  2
        public bool freeRaidBattleItem { get; set; }    //  1
        public RewardSet[] rewardList { get; set; } // 7*5 = 35

        public static int Size
        {
            get
            {
                // 33 is the sum of the byte counts noted beside the scalar properties, and 33 + 7
                // * 5 = 68.
                return 33 + RewardSet.Size * 5;
            }
        }

        public void FromStream(BinaryReader br)
        {
            grade = br.ReadByte();
            point = br.ReadInt32();
            calendarGrade = br.ReadByte();
            expRate = br.ReadInt16();
            dungeonGoldRate = br.ReadInt16();
            albaGoldRate = br.ReadInt16();
            // albalBonusMultiple is a single byte, unlike the two-byte rates around it.
            albalBonusMultiple = br.ReadByte();
            subFriendCoolTime = br.ReadInt16();
            addBattleSocialPoint = br.ReadByte();
            addReinforceRate = br.ReadInt16();
            reinforceGoldRate = br.ReadInt16();
            sellGoldRate = br.ReadInt16();
            addReinforcePoint = br.ReadInt16();
            addShopItemNum = br.ReadByte();
            addHeroGambleNum = br.ReadByte();
            addMonsterGambleNum = br.ReadByte();
            // Each of the four boolean flags takes one byte and reads true for any nonzero value.
            // setBuffRate, a short, sits between the third and the fourth.
            freeStageAtkItem = br.ReadBoolean();
            freeStageDefItem = br.ReadBoolean();
            freeStageAutoRootingItem = br.ReadBoolean();
            setBuffRate = br.ReadInt16();
            freeRaidBattleItem = br.ReadBoolean();
            // The reward list is allocated again on each read with exactly five entries, filled
            // from the next 35 bytes.
            rewardList = new RewardSet[5];
            for(int i=0;i<5;++i)
            {
                rewardList[i] = new RewardSet();
                rewardList[i].FromStream(br);
            }
        }
    }
}
