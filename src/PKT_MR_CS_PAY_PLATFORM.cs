/*
 * Serializes an in-app purchase packet: fixed purchase fields, five package-item slots and a
 * product ID, followed by receipt data whose shape depends on inAppType. BodySize follows the same
 * switch, so the two must change together whenever a platform or a field changes. For any
 * inAppType other than APPLE, GOOGLE and ANDROIDPUB, no receipt is written and the size stays 57.
 */
using System;
using System.IO;
using System.Collections.Generic;

public class PKT_MR_CS_PAY_PLATFORM : MRProtocol_CS
{
    public byte tableID { set; get; }           // 상품테이블ID(1)
    public PlatformType inAppType { set; get; }   // 인앱Type(1)
    public Int32 addCubic { set; get; }           // 구매큐빅항목_큐빅수(4)
    public Int32 addEventCubic { set; get; }           // 구매큐빅항목_큐빅수(4)
    public List<byte> packageItemIDs { set; get; }  // 패키지아이템ID(1*5)
    public string productID { set; get; }       // 상품ID(40)
    public string iosReceipt { set; get; }
    public string googleSignature { set; get; }
    public string googlePlain { set; get; }
    public string googlePrice { set; get; }
    public string googleCurrencyCode { set; get; }

    public PKT_MR_CS_PAY_PLATFORM() : base((ushort)MR_PROTOCOL.PAY_PLATFORM)
    {
        packageItemIDs = new List<byte>();
    }

    protected override UInt16 BodySize
    {
        get
        {
            // 57 = tableID 1 + inAppType 1 + addCubic 4 + addEventCubic 4 + count 1 + five IDs 5 +
            // productID 40 + 1. As in the Google sum below, each string counts as its maximum plus
            // one.
            UInt16 size = 57;
            switch (inAppType)
            {
                case PlatformType.APPLE:
                    // Sized by the receipt's character count plus one: a 3000-character receipt
                    // gives 57 + 3001 = 3058. iosReceipt must be non-null here and in
                    // SerializeBody.
                    size += (UInt16)(iosReceipt.Length + 1);
                    break;
                case PlatformType.GOOGLE:
                case PlatformType.ANDROIDPUB:
                    // Adds 2069, which gives 2126 for either Google-style type.
                    size += (UInt16)(1024 + 1 + 1024 + 1 + 2 + 2 + 10 + 1 + 3 + 1);	// GOOGLE_SIGNATURE(1024) + GOOGLE_PLAIN(1024) + GOOGLE_SIGNATURE_SIZE(2) + GOOGLE_PLAIN_SIZE(2) +GOOGLE_PRICE(10) + GOOGLE_CURRENCY_CODE(3)
                    break;
            }

            return size;
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        // header
        bw.Write(sid);
        bw.Write(userKey);

        // body
        bw.Write(tableID);
        bw.Write((byte)inAppType);
        bw.Write(addCubic);
        bw.Write(addEventCubic);
        // The count byte is the real list length, but exactly five slots always follow: IDs past
        // the fifth are dropped and missing ones become zero. For example, [7, 9] writes 2, 7, 9,
        // 0, 0, 0.
        bw.Write((byte)packageItemIDs.Count);
        for (int i = 0; i < 5; i++)
        {
            if (packageItemIDs.Count > i)
            {
                bw.Write(packageItemIDs[i]);
            }
            else
            {
                bw.Write((byte)0);  // packageItemID
            }
        }
        MRPacketUtil.StringToBinaryWriter(bw, productID, 1, 40);

        // 영수증
        switch (inAppType)
        {
            case PlatformType.APPLE:
                MRPacketUtil.StringToBinaryWriter(bw, iosReceipt, 1, (Int16)iosReceipt.Length);
                break;
            case PlatformType.GOOGLE:
            case PlatformType.ANDROIDPUB:
                MRPacketUtil.StringToBinaryWriter(bw, googleSignature, 1, 1024);
                MRPacketUtil.StringToBinaryWriter(bw, googlePlain, 1, 1024);
                // Both lengths are written after both strings, and they are character counts, not
                // encoded byte counts.
                bw.Write((Int16)googleSignature.Length);
                bw.Write((Int16)googlePlain.Length);
                MRPacketUtil.StringToBinaryWriter(bw, googlePrice, 1, 10);
                MRPacketUtil.StringToBinaryWriter(bw, googleCurrencyCode, 1, 3);
                break;
        }
    }

    public override string ToString()
    {
        return base.ToString();
    }
}
