/// <summary>
/// Writes a request that has only the base sid and userKey, 12 bytes as BodySize states.
/// </summary>
public class PKT_MR_CS_WORLDBOSS_INFO : MRProtocol_CS
{
    public PKT_MR_CS_WORLDBOSS_INFO() : base((ushort)MR_PROTOCOL.WORLDBOSS_INFO)
    {
    }

    protected override ushort BodySize
    {
        get { return 12; }
    }

    protected override void SerializeBody(System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
    }
}
