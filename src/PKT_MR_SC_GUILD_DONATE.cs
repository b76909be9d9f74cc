/*
 * Parses a donation reply whose first byte is cast to Result, followed by addDonationGold,
 * totalDonationGold, a one-byte donationCountPerDay and remainingGold, 18 bytes including sid.
 */
using System;
using System.IO;

public class PKT_MR_SC_GUILD_DONATE : MRProtocol
{
    /// <summary>
    /// Values count up from zero, so Success is 0 and NotEnoughGold is 7; inserting or reordering
    /// members changes how incoming bytes map to results.
    /// </summary>
    public enum Result : byte
    {
        Success,
        DBError,
        GuildLocked,
        NotInGuild,
        NotMember,
        OverMaxDonatoinCount,
        InvalidDonationGold,
        NotEnoughGold,
    }

    public PKT_MR_SC_GUILD_DONATE.Result result { get; set; }
    public int addDonationGold { get; set; }
    public int totalDonationGold { get; set; }
    public byte donationCountPerDay { get; set; }
    public int remainingGold { get; set; }

    public PKT_MR_SC_GUILD_DONATE()
        : base((ushort)MR_PROTOCOL.GUILD_DONATE)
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
        result = (Result)br.ReadByte();
        addDonationGold = br.ReadInt32();
        totalDonationGold = br.ReadInt32();
        donationCountPerDay = br.ReadByte();
        remainingGold = br.ReadInt32();
    }
}
