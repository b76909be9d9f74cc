/*
 * Parses the cubic event status: sid, a boolean flag, a one-byte addCubicRate, then six 16-bit
 * endTime values. Every field is read even when existsCubicEvent is false, because the layout is
 * fixed.
 */
using System;
using System.IO;

public class PKT_MR_SC_CUBIC_EVENT_INFO : MRProtocol
{
    public bool existsCubicEvent { get; set; }
	public byte addCubicRate { get; set; }
	public Int16[] endTime { get; set; }
    public PKT_MR_SC_CUBIC_EVENT_INFO()
        : base((ushort)MR_PROTOCOL.CUBIC_EVENT_INFO)
	{
	}

    protected override ushort BodySize
	{
		get
		{
			return 17;
		}
	}

    protected override void SerializeBody(BinaryWriter bw)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// endTime always holds 6 shorts, read after the flag and rate.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
		// ReadBoolean returns true for any nonzero byte.
		this.existsCubicEvent = br.ReadBoolean();
		this.addCubicRate = br.ReadByte();
		
		this.endTime = new Int16[6];
		for(int i = 0 ; i < 6 ; ++i)
			this.endTime[i] = br.ReadInt16();
    }
}
