/*
 * Writes a world boss start request: the base sid and userKey, followed by each startItem entry as
 * an Int16.
 */
using System;
using System.IO;

public class PKT_MR_CS_WORLDBOSS_START : MRProtocol_CS
{

    public Int16[] startItem { get; set; }

    public PKT_MR_CS_WORLDBOSS_START() : base((ushort)MR_PROTOCOL.WORLDBOSS_START)
    {
        startItem = new Int16[3];
    }

    protected override ushort BodySize
    {
        // BodySize follows the array length: the default three items give 12 + 2 * 3 = 18 bytes.
        get { return (ushort)(12 + 2 * this.startItem.Length); }
    }

    protected override void SerializeBody(System.IO.BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        for (int i = 0; i < startItem.Length; ++i)
        {
            bw.Write(startItem[i]);
        }
    }
}
