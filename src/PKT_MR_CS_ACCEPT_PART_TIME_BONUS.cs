/*
 * Builds the client request that claims a part-time place's bonus. The body is sid, userKey and a
 * one-byte place id, a fixed 13 bytes, and it is only written, never read.
 */
using System.IO;

public class PKT_MR_CS_ACCEPT_PART_TIME_BONUS : MRProtocol_CS
{
    public byte partTimeID { get; set; }

    public PKT_MR_CS_ACCEPT_PART_TIME_BONUS()
        : base((ushort)MR_PROTOCOL.ACCEPT_PART_TIME_BONUS)
    {
    }

    protected override ushort BodySize
    {
        get
        {
            // 12 for sid plus userKey, plus 1 byte for the place id.
            return 13;
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
        // The place id goes last, so it sits right after the 12 bytes of session fields.
        bw.Write(this.partTimeID);
    }

    protected override void DerializeBody(BinaryReader br)
    {
        throw new System.NotImplementedException();
    }
}
