/*
 * Reads the start of a normal PvP match from the server: match key, battle point values, the
 * rival's fixed-width nickname, score and ranking, then a count-prefixed list of cards. Each card
 * is parsed by CardInfo.FromStream.
 */
using System;
using System.Text;
using System.IO;
using MR;

public class PKT_MR_SC_PVP_NORMAL_START : MRProtocol
{
	public long pvpKey { get; set; }
	public short bp { get; set; }
	public short bpLeftSeconds { get; set; }
	public string rivalNickName { get; set; }
	public int rivalScore { get; set; }
	public int rivalRanking { get; set; }
	public CardInfo[] cardList { get; set; }

	public PKT_MR_SC_PVP_NORMAL_START() : base((ushort)MR_PROTOCOL.PVP_NORMAL_START) { }

	protected override ushort BodySize
	{
		get
		{
			// 43 covers sid 4, pvpKey 8, bp 2, bpLeftSeconds 2, the 19-byte name, and 4 each for
			// rivalScore and rivalRanking.
			return (ushort)(43 + CardInfo.Size * cardList.Length);
		}
	}

	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();
		pvpKey = br.ReadInt64();
		bp = br.ReadInt16();
		bpLeftSeconds = br.ReadInt16();

		// All 19 bytes are consumed even when the name is shorter, so the next read starts exactly
		// at rivalScore.
		byte[] buffer = br.ReadBytes(19);
		rivalNickName = System.Text.Encoding.UTF8.GetString(buffer);
		// The rival name is a NUL-terminated 19-byte field, kept whole if there is no NUL.
		rivalNickName = rivalNickName.Split('\0')[0];

		rivalScore = br.ReadInt32();
		rivalRanking = br.ReadInt32();

		// The count is one byte, so at most 255 cards can follow.
		byte cardCount = br.ReadByte();
		cardList = new CardInfo[cardCount];

		for (int i = 0; i < cardCount; i++) 
		{
			cardList[i] = new CardInfo();
			cardList[i].FromStream(br);
		}
	}
}
