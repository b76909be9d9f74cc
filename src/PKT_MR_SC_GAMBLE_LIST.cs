/*
 * Reads the gamble list under number 10: sid, a one-byte count and that many MR.Gamble entries,
 * each read by its own FromStream.
 */
using System.IO;

public class PKT_MR_SC_GAMBLE_LIST : MRProtocol
{
    public MR.Gamble[] gambles { get; set; }
    public PKT_MR_SC_GAMBLE_LIST() : base(10)
    {
    }

    /// <summary>
    /// 5 = 4 sid + 1 count; five gambles give 5 + 5 * MR.Gamble.Size bytes.
    /// </summary>
    protected override ushort BodySize
    { get { return (ushort)(5 + gambles.Length * MR.Gamble.Size); } }
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();

        byte gambleCount = br.ReadByte();
        gambles = new MR.Gamble[gambleCount];
        for (int i = 0; i < gambleCount; ++i)
        {
            gambles[i] = new MR.Gamble();
            gambles[i].FromStream(br);
        }
    }
}
