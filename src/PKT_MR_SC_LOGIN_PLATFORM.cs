/*
 * Parses a reply that fills currencies, inventory counts, three point values with left and
 * duration seconds, post count, review flag, VIP data, attendance count and a six-part server
 * time. It also pushes the received user key into the static MRProtocol_CS.UserKey. The body is 83
 * bytes including sid and is read strictly in field order.
 */
using System;
using System.IO;
using System.Text;


public class PKT_MR_SC_LOGIN_PLATFORM : MRProtocol
{
    /// <summary>
    /// This member is private and set-only: assigning it writes through to the static
    /// MRProtocol_CS.UserKey, so the key is shared across all instances rather than kept on this
    /// packet.
    /// </summary>
    private long userKey { set { MRProtocol_CS.UserKey = value; } }

    public Int32 gold { get; set; }
    public Int32 cubic { get; set; }
    public short socialPoint { get; set; }
    public byte characterInventory { get; set; }
    public byte cardmonInventory { get; set; }
    public byte gemInventory { get; set; }
    public short ep { get; set; }
    public short epLeftSec { get; set; }
    public short epDuration { get; set; }
    public short bp { get; set; }
    public short bpLeftSec { get; set; }
    public short bpDuration { get; set; }
    public short rp { get; set; }
    public short rpLeftSec { get; set; }
    public short rpDuration { get; set; }
    public byte postCount { get; set; }
    public byte review { get; set; }   // 리뷰모드
    public byte vipGrade { get; set; }
    public int vipPoint { get; set; }
    public byte vipGift { get; set; }
    public byte attendanceCnt { get; set; }

    public short[] serverTime { get; set; }
    public string NickName { get; set; }

    public PKT_MR_SC_LOGIN_PLATFORM() : base((ushort)MR_PROTOCOL.LOGIN_PLATFORM)
    {

    }

    public byte[] nickName;

    protected override UInt16 BodySize
    {
        get
        {
            return 0;
        }
    }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        userKey = br.ReadInt64();    // 구해서 설정

        // The name is a fixed 19-byte field. The raw bytes stay in nickName, while NickName gets
        // the UTF-8 text cut at the first zero byte, so "abc" followed by 16 zeros becomes "abc".
        nickName = br.ReadBytes(19);
        this.NickName = Encoding.UTF8.GetString(this.nickName);

        // If the 19 bytes contain no zero byte, the whole field is kept.
        this.NickName = this.NickName.Split('\0')[0];

        gold = br.ReadInt32();        // 골드
        cubic = br.ReadInt32();        // 큐빅
        socialPoint = br.ReadInt16();    // 신뢰포인트
        characterInventory = br.ReadByte(); // 케릭터인벤토리카운트
        cardmonInventory = br.ReadByte(); // 카드몬인벤토리카운트
        gemInventory = br.ReadByte(); // 보석인벤토리카운트

        ep = br.ReadInt16(); // 경험치포인트
        epLeftSec = br.ReadInt16(); // 경험치포인트(남은시간)
        epDuration = br.ReadInt16(); // 경험치포인트(유효기간)
        bp = br.ReadInt16(); // 보상포인트
        bpLeftSec = br.ReadInt16(); // 보상포인트(남은시간)
        bpDuration = br.ReadInt16(); // 보상포인트(유효기간)
        rp = br.ReadInt16(); // 명예포인트
        rpLeftSec = br.ReadInt16(); // 명예포인트(남은시간)
        rpDuration = br.ReadInt16(); // 명예포인트(유효기간)

        postCount = br.ReadByte(); // 우편카운트
        review = br.ReadByte(); // 리뷰모드

        vipGrade = br.ReadByte();
        vipPoint = br.ReadInt32();
        vipGift = br.ReadByte();
        attendanceCnt = br.ReadByte();

        // Always reads exactly six 16-bit values into a new array, as the last part of the body.
        serverTime = new short[6];
        for (int i = 0; i < 6; i++)
        {
            serverTime[i] = br.ReadInt16();
        }
    }
}
