/*
 * Requests a gamble draw under number 11 as a fixed 22-byte body: sid and userKey, then the gamble
 * choice, payment, item type, grade range and count.
 */
using System.IO;

public class PKT_MR_CS_GAMBLE : MRProtocol_CS
{
    public byte gambleID { get; set; }
    public MR.BuyType buyType { get; set; }
    public int price { get; set; }
    public MR.ItemType itemType { get; set; }
    public byte minGrade { get; set; }
    public byte maxGrade { get; set; }
    public byte count { get; set; }
    public PKT_MR_CS_GAMBLE() : base(11)
    {
    }
    /// <summary>
    /// 22 = 12 + 1 gambleID + 1 buyType + 4 price + 1 itemType + 1 minGrade + 1 maxGrade + 1 count.
    /// </summary>
    protected override ushort BodySize
    { get { return 22; } }
    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write(gambleID);
        bw.Write((byte)buyType);
        bw.Write(price);
        bw.Write((byte)itemType);
        bw.Write(minGrade);
        bw.Write(maxGrade);
        bw.Write(count);
    }
}
