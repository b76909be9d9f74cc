/*
 * Reads the reward list reply: sid, then a one-byte count and that many MR.PVPReward records, each
 * parsed by its FromStream.
 */
using System;
using System.IO;

public class PKT_MR_SC_PVP_EVENT_REWARD_LIST : MRProtocol
{
    public MR.PVPReward[] pvpEventRewardList { get; set; }

    public PKT_MR_SC_PVP_EVENT_REWARD_LIST() : base((ushort)MR_PROTOCOL.PVP_EVENT_REWARD_LIST)
    {
    }

    protected override UInt16 BodySize
    {
        get { return 0; }
    }

    protected override void DerializeBody(System.IO.BinaryReader br)
    {
        sid = br.ReadUInt32();

        // A count of 0 gives an empty array, and at most 255 rewards fit.
        byte rewardListLength = br.ReadByte();
        this.pvpEventRewardList = new MR.PVPReward[rewardListLength];
        for (int i = 0; i < rewardListLength; ++i)
        {
            this.pvpEventRewardList[i] = new MR.PVPReward();
            this.pvpEventRewardList[i].FromStream(br);
        }
    }
}
