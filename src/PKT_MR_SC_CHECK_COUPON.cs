/*
 * Decodes the coupon check reply. After sid, a single byte is cast to MR.CheckCouponResult, and
 * nothing else is read.
 */
using System;
using System.IO;

public class PKT_MR_SC_CHECK_COUPON : MRProtocol
{
    public MR.CheckCouponResult result { get; set; }

    public PKT_MR_SC_CHECK_COUPON()
        : base((ushort)MR_PROTOCOL.CHECK_COUPON)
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

    protected override void DerializeBody(BinaryReader br)
    {
        // The sid is read as a 32-bit unsigned value, ahead of the result byte.
        this.sid = br.ReadUInt32();
        // The result is carried as a single byte cast to the enum.
        this.result = (MR.CheckCouponResult)br.ReadByte();
    }
}
