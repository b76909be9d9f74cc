/*
 * Sends a request to buy a part-time place. The session fields are written first, then the place
 * id, the purchase kind and the price, in a fixed order.
 */
using System.IO;

public class PKT_MR_CS_BUY_PART_TIME_PLACE : MRProtocol_CS
{
    public byte partTimeID { get; set; }
    public MR.BuyType buyType { get; set; }
    public int buyPrice { get; set; }

    public PKT_MR_CS_BUY_PART_TIME_PLACE()
        : base((ushort)MR_PROTOCOL.BUY_PART_TIME_PLACE)
    {
    }

    protected override ushort BodySize
    {
        get
        {
            // 18 = 12 for sid and userKey, 1 for partTimeID, 1 for buyType and 4 for buyPrice.
            return 18;
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
        bw.Write(this.partTimeID);
        // The enum is narrowed to one byte on the wire, so its values have to fit in 0–255.
        bw.Write((byte)this.buyType);
        bw.Write(this.buyPrice);
    }

    protected override void DerializeBody(BinaryReader br)
    {
        throw new System.NotImplementedException();
    }
}
