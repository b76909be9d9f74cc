/*
 * Builds the client purchase report, written as fixed fields first, then two length prefixes and
 * the item count, then the variable receipt, JSON and package item bytes. BodySize and
 * SerializeBody must agree on this layout. Both encode receipt and jsonObject as UTF-8.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Shared;

public class PKT_MR_CS_PAY_NAVER : MRProtocol_CS
{
	public byte cubicPriceID { get; set; }
	public string productCode { get; set; }
	public int addCubic { get; set; }
	public int addEventCubic { get; set; }
	public string receipt { get; set; }
	public string jsonObject { get; set; }
	public byte packageItemCount { get; set; }
	public List<byte> packageItemIDList { get; set; }
	
	public PKT_MR_CS_PAY_NAVER() : base((ushort)MR_PROTOCOL.PAY_NAVER)
	{
		this.packageItemIDList = new List<byte>();
	}

	protected override ushort BodySize
	{
		get
		{
			// 66 + 1 is the fixed part: 12 prefix bytes, 1 cubicPriceID, 41 productCode, 4 + 4
			// cubic counts and 2 + 2 length fields, plus the 1-byte packageItemCount. Example: a
			// 100-byte receipt, a 50-byte JSON string and 3 items give 67 + 153 = 220.
			return (ushort)(66 + Encoding.UTF8.GetByteCount(this.receipt) + Encoding.UTF8.GetByteCount(this.jsonObject) + 1 + this.packageItemIDList.Count);
		}
	}

	protected override void SerializeBody(BinaryWriter bw)
	{
		bw.Write(this.sid);
		bw.Write(this.userKey);

		bw.Write(this.cubicPriceID);

		byte[] bidBuffer = Encoding.UTF8.GetBytes(this.productCode);

		// productCode fills a fixed 41-byte field. Shorter codes are zero-padded, and a code
		// longer than 41 bytes makes BlockCopy throw.
		byte[] buffer = new byte[41];
		Buffer.BlockCopy(bidBuffer, 0, buffer, 0, bidBuffer.Length);
		bw.Write(buffer);

		bw.Write(this.addCubic);
		bw.Write(this.addEventCubic);

		byte[] receiptBuffer = Encoding.UTF8.GetBytes(this.receipt);
		byte[] jsonObjectBuffer = Encoding.UTF8.GetBytes(this.jsonObject);

		// The lengths come before both payloads, so a reader can split the receipt from the JSON.
		bw.Write((short)(receiptBuffer.Length));
		bw.Write((short)(jsonObjectBuffer.Length));
		// packageItemCount is written as set by the caller. It is not taken from
		// packageItemIDList.Count, which alone decides how many ID bytes follow.
		bw.Write(this.packageItemCount);

		bw.Write(receiptBuffer);
		bw.Write(jsonObjectBuffer);

		foreach (byte id in this.packageItemIDList)
		{
			bw.Write(id);
		}
	}
}
