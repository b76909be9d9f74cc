/*
 * Parses a byte-counted list of MR.GuildReward entries, each of which reads its own fields from
 * the reader through FromStream.
 */
using System;
using System.IO;

public class PKT_MR_SC_GUILD_DEFENSE_GUILD_REWARD : MRProtocol
{
    public MR.GuildReward[] guildRewardList { get; set; }

    public PKT_MR_SC_GUILD_DEFENSE_GUILD_REWARD()
        : base((ushort)MR_PROTOCOL.GUILD_DEFENSE_GUILD_REWARD)
    {
    }

    protected override UInt16 BodySize
    {
        get
        {
            return 0;
        }
    }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();

        // The count byte caps the list at 255 entries; zero gives an empty, non-null array, and
        // the list is rebuilt on every parse.
        byte listCount = br.ReadByte();
        guildRewardList = new MR.GuildReward[listCount];
        for (int i = 0; i < listCount; ++i)
        {
            guildRewardList[i] = new MR.GuildReward();
            guildRewardList[i].FromStream(br);
        }
    }
}
