/*
 * Decodes time event details: sid, the existsTimeEvent flag, a 16-bit type, a one-byte chapter
 * type cast to MR.TimeEventChapterType, then stageEXPRate and stageGoldRate as 16-bit values. The
 * packet is only read, so BodySize returns 0.
 */
using System;
using System.IO;

public class PKT_MR_SC_TIME_EVENT_INFO : MRProtocol
{
    public bool existsTimeEvent { get; set; }
	public Int16 type { get; set; }
	public MR.TimeEventChapterType chapterType { get; set; }
	public Int16 stageEXPRate { get; set; }
	public Int16 stageGoldRate { get; set; }

    public PKT_MR_SC_TIME_EVENT_INFO()
        : base((ushort)MR_PROTOCOL.TIME_EVENT_INFO)
    {
    }

    protected override ushort BodySize
    {
        get { return 0; }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Fields are read in fixed order even when existsTimeEvent is false.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
		this.existsTimeEvent = br.ReadBoolean();
		this.type = br.ReadInt16();
		// Only this field is one byte wide, while the fields around it are shorts, so the read
		// order fixes every offset.
		this.chapterType = (MR.TimeEventChapterType)br.ReadByte();
		this.stageEXPRate = br.ReadInt16();
		this.stageGoldRate = br.ReadInt16();
    }
}
