/*
 * Reads the rp update: sid followed by the 16-bit rp and rpLeftSec values. Unlike most replies
 * here, BodySize gives the real length, which is 8 bytes.
 */
using System;
using System.IO;

public class PKT_MR_SC_UPDATE_RP : MRProtocol
{
	public Int16 rp {get; set;}
	public Int16 rpLeftSec { get; set; }
    public PKT_MR_SC_UPDATE_RP()
        : base((ushort)MR_PROTOCOL.UPDATE_RP)
    {
       
    }

    protected override ushort BodySize
	{
		get
		{
			// 4 sid plus two 2-byte shorts.
			return 8;
		}
	}
	
    protected override void SerializeBody(BinaryWriter bw)
    {
        throw new System.NotImplementedException();
    }

    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
		this.rp = br.ReadInt16();
		this.rpLeftSec = br.ReadInt16();
    }
}
