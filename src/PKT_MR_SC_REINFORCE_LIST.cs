/*
 * Reads the reinforce list: sid, a one-byte count and that many MR.Reinforce entries, filled from
 * the reader in sequence.
 */
using System.IO;

public class PKT_MR_SC_REINFORCE_LIST : MRProtocol
{
    public MR.Reinforce[] reinforceInfoList { get; set; }

    public PKT_MR_SC_REINFORCE_LIST() : base(17)
    {
    }

    /// <summary>
    /// 4 for sid and 1 for the count, then MR.Reinforce.Size per entry; with zero entries the body
    /// is 5 bytes.
    /// </summary>
    protected override ushort BodySize
    { get { return (ushort)(4 + 1 + reinforceInfoList.Length * MR.Reinforce.Size); } }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        byte reinforceCount = br.ReadByte();
        reinforceInfoList = new MR.Reinforce[reinforceCount];
        for (int i = 0; i < reinforceCount; ++i)
        {
            reinforceInfoList[i] = new MR.Reinforce();
            reinforceInfoList[i].FromStream(br);
        }
    }
}
