/*
 * Reads a 113-byte part-time record: 17 bytes of header fields, six nested three-byte
 * SlotCondition entries, 12 bytes of status fields, six nine-byte SlotInfo entries and six shorts.
 * Size is built from SlotCondition.Size and SlotInfo.Size, so a change to either nested layout
 * changes this total as well: 17 + 18 + 12 + 54 + 12 = 113.
 */
using System.IO;

namespace MR
{
    public class PartTimeInfo
    {
        /// <summary>
        /// Each condition is a type byte and a two-byte item ID; FromStream reads six of them in a
        /// row.
        /// </summary>
        public class SlotCondition
        {
            public ItemType itemType { get; set; }              // 1
            public short itemid { get; set; }                   // 2

            public static int Size
            {
                get
                {
                    return 1 + 2;   // 3
                }
            }

            public void FromStream(BinaryReader br)
            {
                itemType = (ItemType)br.ReadByte();
                itemid = br.ReadInt16();
            }
        }

        public byte id { get; set; }                        // 1
        public BuyType buyType { get; set; }                // 1
        public int price { get; set; }                      // 4
        public int maxGold { get; set; }                    // 4
        public ItemType bonusItemType { get; set; }         // 1
        public short bonusItemID { get; set; }              // 2
        public int bonusItemCount { get; set; }             // 4
        public SlotCondition[] slotConditions { get; set; } // 3 * 6 = 18
        public bool unlock { get; set; }                    // 1
        public int gold { get; set; }                       // 4
        public int wage { get; set; }                       // 4
        public bool onBonus { get; set; }                   // 1
        public short goldLeftSec { get; set; }              // 2
        public SlotInfo[] slots { get; set; }               // 9 * 6 = 54
        public short[] getBonusTime { get; set; }           // 2 * 6 = 12

        public static int Size
        {
            get
            {
                // The 1 + 4 + 4 + 1 + 2 in the middle are unlock, gold, wage, onBonus and
                // goldLeftSec.
                return 17 + SlotCondition.Size*6 + 1 + 4 + 4 + 1 + 2 + SlotInfo.Size*6 + 12;     // 1 + 1 + 4 + 4 + 1 + 2 + 4 = 17
            }
        }

        public void FromStream(BinaryReader br)
        {
            id = br.ReadByte();
            buyType = (BuyType)br.ReadByte();
            price = br.ReadInt32();
            maxGold = br.ReadInt32();
            bonusItemType = (ItemType)br.ReadByte();
            bonusItemID = br.ReadInt16();
            bonusItemCount = br.ReadInt32();
            // Six conditions are read in order, each into a new instance, so nothing from a
            // previous read is kept.
            slotConditions = new SlotCondition[6];
            for(int i=0; i<6; ++i)
            {
                slotConditions[i] = new SlotCondition();
                slotConditions[i].FromStream(br);
            }
            unlock = br.ReadBoolean();
            gold = br.ReadInt32();
            wage = br.ReadInt32();
            onBonus = br.ReadBoolean();
            goldLeftSec = br.ReadInt16();
            // Slots follow the status fields, not the conditions, so the read order here must
            // match the field order in the stream exactly.
            slots = new SlotInfo[6];
            for (int i = 0; i < 6; ++i)
            {
                slots[i] = new SlotInfo();
                slots[i].FromStream(br);
            }

            // The last 12 bytes become six shorts.
            getBonusTime = new short[6];
            for (int i = 0; i < 6; ++i)
            {
                getBonusTime[i] = 0;
                getBonusTime[i] = br.ReadInt16();
            }
        }
    }
}
