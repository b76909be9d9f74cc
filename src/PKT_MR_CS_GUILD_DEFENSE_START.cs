/*
 * Serializes a season number and an array of starting-item costs after the sid and userKey header;
 * the constructor zeroes the three default slots.
 */
using System;
using System.IO;

public class PKT_MR_CS_GUILD_DEFENSE_START : MRProtocol_CS
{
    public int season { get; set; }
    public short[] m_startingItemCost = new short[3];
    public short[] startingItemCost
    {
        get
        {
            return m_startingItemCost;
        }
        set
        {
            m_startingItemCost = value;
        }
    }

    public PKT_MR_CS_GUILD_DEFENSE_START()
        : base((ushort)MR_PROTOCOL.GUILD_DEFENSE_START)
    {
        for (int i = 0; i < m_startingItemCost.Length; ++i)
            m_startingItemCost[i] = 0;
    }

    protected override UInt16 BodySize
    {
        get
        {
            // 4 + 8 + 4 + 2 * 3 = 22 bytes. The size assumes exactly three costs, but
            // SerializeBody writes every element the array holds, so any array assigned through
            // startingItemCost must have length three.
            return sizeof(UInt32) + sizeof(long) + sizeof(int) + sizeof(short) + sizeof(short) + sizeof(short);
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write(season);

        foreach(short itemCost in m_startingItemCost)
            bw.Write(itemCost);
    }
}
