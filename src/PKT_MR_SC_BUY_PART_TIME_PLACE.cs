/*
 * Reads the answer to a place purchase: sid, the place id, a buy type byte cast to MR.BuyType, and
 * a 32-bit remainingValue. BodySize is 0 because the packet is only decoded.
 */
using System.IO;

public class PKT_MR_SC_BUY_PART_TIME_PLACE : MRProtocol
{
	public byte partTImeID{get;set;}
	public MR.BuyType buyType {get;set;}
	public int remainingValue{get;set;}
	
	public PKT_MR_SC_BUY_PART_TIME_PLACE()
        : base((ushort)MR_PROTOCOL.BUY_PART_TIME_PLACE)
	{
	}

    protected override ushort BodySize
    {
        get
		{
			return 0;
		}
    }
	
    protected override void SerializeBody(BinaryWriter bw)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// remainingValue follows the echoed id and buy type.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
		this.sid = br.ReadUInt32();
		this.partTImeID = br.ReadByte();
		// The cast from a byte never throws, so an undefined BuyType value passes through as is.
		this.buyType = (MR.BuyType)br.ReadByte();
		this.remainingValue = br.ReadInt32();
    }
}
