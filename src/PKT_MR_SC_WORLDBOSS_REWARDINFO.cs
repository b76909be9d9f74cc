/*
 * Reads reward info: sid, then a one-byte count from 0 to 255 and that many MR.WorldBossReward
 * records, each read in sequence by its own FromStream.
 */
using System.IO;

public class PKT_MR_SC_WORLDBOSS_REWARDINFO : MRProtocol
{
    public MR.WorldBossReward[] rewards { get; set; }

    public PKT_MR_SC_WORLDBOSS_REWARDINFO() : base((ushort)MR_PROTOCOL.WORLDBOSS_REWARDINFO)
    {
    }

    protected override ushort BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();

        byte num = br.ReadByte();
        rewards = new MR.WorldBossReward[num];
        for (int i = 0; i < num; i++)
        {
            rewards[i] = new MR.WorldBossReward();
            rewards[i].FromStream(br);
        }
    }
}
