/*
 * Request for next-season PVP event info; the same-ID reply returns a closed flag, the element and
 * six start-time values.
 */
using System.IO;

public class PKT_MR_CS_PVP_EVENT_NEXT_SEASON_INFO : MRProtocol_CS
{
    /// <summary>
    /// Body is just sid and userKey, 12 bytes.
    /// </summary>
    public PKT_MR_CS_PVP_EVENT_NEXT_SEASON_INFO() : base((ushort)MR_PROTOCOL.PVP_EVENT_NEXT_SEASON_INFO)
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
