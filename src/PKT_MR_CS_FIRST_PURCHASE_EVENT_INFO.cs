/*
 * Request for first-purchase event info; it declares no fields beyond those inherited from
 * MRProtocol_CS.
 */
using System;
using System.IO;

public class PKT_MR_CS_FIRST_PURCHASE_EVENT_INFO : MRProtocol_CS
{
    /// <summary>
    /// Body is just sid and userKey, 12 bytes.
    /// </summary>
    public PKT_MR_CS_FIRST_PURCHASE_EVENT_INFO() : base((ushort)MR_PROTOCOL.FIRST_PURCHASE_EVENT_INFO)
    {
    }

    protected override UInt16 BodySize
    {
        get { return 12; }
    }

    protected override void SerializeBody(System.IO.BinaryWriter bw)
    {
        // Order matters: sid then userKey form the body's layout.
        bw.Write(sid);
        bw.Write(userKey);        
    }
}
