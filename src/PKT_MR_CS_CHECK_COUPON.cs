/*
 * Sends a coupon check, packing the numeric coupon id and the serial string into a fixed-width
 * body.
 */
using System;
using System.IO;

public class PKT_MR_CS_CHECK_COUPON : MRProtocol_CS
{
    public Int32 couponid { get; set; }
    public string couponSerial { get; set; }

    public PKT_MR_CS_CHECK_COUPON()
        : base((ushort)MR_PROTOCOL.CHECK_COUPON)
    {
    }

    protected override ushort BodySize
    {
        get
        {
            // 33 = 12 for sid and userKey, 4 for couponid and 17 for the zero-filled serial field.
            return 33;
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
        bw.Write(this.couponid);
        // A fresh array starts all zero, so any bytes after the serial go out as zeros.
        byte[] couponSerial = new byte[17];
        byte[] couponSerialBytes = System.Text.Encoding.UTF8.GetBytes(this.couponSerial);
        // The limit counts characters, not UTF-8 bytes: a 16-character ASCII serial yields 16
        // bytes and leaves the 17th byte zero.
        if(this.couponSerial.Length > 16)
            throw new System.OverflowException();
        // Copies at most 17 bytes, so the write never exceeds the fixed field.
        System.Buffer.BlockCopy(couponSerialBytes, 0, couponSerial, 0, couponSerialBytes.Length < 17 ? couponSerialBytes.Length : 17);
        bw.Write(couponSerial);
    }

    protected override void DerializeBody(BinaryReader br)
    {
        throw new System.NotImplementedException();
    }
}
