/*
 * Writes a world boss result: the base sid and userKey, then the Int64 boss key and the Int32
 * score, which make up the second 12 in BodySize.
 */
using System.IO;

public class PKT_MR_CS_WORLDBOSS_END : MRProtocol_CS
{
    public long worldBossKey { get; set; }
    public int score { get; set; }

    public PKT_MR_CS_WORLDBOSS_END() : base((ushort)MR_PROTOCOL.WORLDBOSS_END)
    {
    }

    protected override ushort BodySize
    {
        get { return (ushort)(12 + 12); }
    }

    protected override void SerializeBody(System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);

        bw.Write(worldBossKey);
        bw.Write(score);
    }
}
