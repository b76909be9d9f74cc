/*
 * Reads fixed-layout binary records and server packet bodies from a BinaryReader, and writes
 * client request bodies to a BinaryWriter, for a packet protocol built on CalsaNexProtocol.
 * Fixed-width string fields are zero-padded byte arrays one byte longer than their longest allowed
 * text, and readers cut them at the first NUL. All packets share one session id through the static
 * s_sid behind the sid property, and client requests also share MRProtocol_CS.UserKey.
 * Deserializing the server login packet sets both values, so it has to run before any request that
 * sends them is serialized.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Network;
using Shared;
using Shared.UnityDebug;


/// <summary>
/// Helpers for NUL-padded, fixed-width UTF-8 string fields.
/// </summary>
public class MRPacketUtil
{
    /// <summary>
    /// Reads length + 1 bytes, decodes them as UTF-8 and keeps the text before the first NUL. Those
    /// bytes must contain a NUL: with none, IndexOf returns -1 and Substring throws
    /// ArgumentOutOfRangeException. Example: length 18 reads 19 bytes, and "abc" followed by 16
    /// zero bytes yields "abc".
    /// </summary>
    public static string StringFromBinaryReader(BinaryReader br, short length)
    {
        string tmpString;
        byte[] tmp = br.ReadBytes(length + 1);
        tmpString = Encoding.UTF8.GetString(tmp);
        tmpString = tmpString.Substring(0, tmpString.IndexOf('\0'));
        return tmpString;
    }

    /// <summary>
    /// Always writes exactly maxLength + 1 bytes. The buffer starts zero-filled and at most
    /// maxLength text bytes are copied into it, so the last byte is always NUL and short text is
    /// zero-padded. The min/max check is only passed to Log.Error; the copy and the write below run
    /// either way. Example: maxLength 12 with "secret" writes 6 text bytes and 7 zeros.
    /// </summary>
    public static void StringToBinaryWriter(BinaryWriter bw, string s, short minLength, short maxLength)
    {

        byte[] buf = new byte[maxLength + 1];
        byte[] stringBuf = Encoding.UTF8.GetBytes(s);
        Log.Error(stringBuf.Length >= minLength && stringBuf.Length <= maxLength, "ID " + s + ", 길이 오류 " + minLength + "~" + maxLength);
        System.Buffer.BlockCopy(stringBuf, 0, buf, 0, Math.Min(stringBuf.Length, maxLength));
        bw.Write(buf);
    } 
}

namespace MR
{
    public class WorldRaidBoss
    {
        public WorldRaidBossType type { get; set; }
        public string openerNickName { get; set; }
        public int bossUID { get; set; }
        public short bossID { get; set; }
        public int bossMaxHP { get; set; }
        public int bossCurrentHP { get; set; }
        public Element bossElement { get; set; }
        public short[] bossExpireTime { get; set; }

        /// <summary>
        /// 47 = type 1 + nickname 19 + bossUID 4 + bossID 2 + bossMaxHP 4 + bossCurrentHP 4 +
        /// bossElement 1 + six Int16 expire-time values 12. This must equal the number of bytes
        /// FromStream consumes.
        /// </summary>
        public static int Size
        {
            get
            {
                return 47;
            }
        }

        /// <summary>
        /// Fields are read in wire order, so moving any read shifts every field after it.
        /// </summary>
        public void FromStream(BinaryReader br)
        {
            // The cast from byte is not range-checked, so a value outside WorldRaidBossType is
            // stored as it is.
            type = (WorldRaidBossType)br.ReadByte();

            // The nickname is a fixed 19-byte NUL-terminated field. A field with no NUL is kept
            // whole.
            byte[] tmp = br.ReadBytes(19);
            string tmpString;
            tmpString = Encoding.UTF8.GetString(tmp);
            openerNickName = tmpString.Split('\0')[0];
            bossUID = br.ReadInt32();
            bossID = br.ReadInt16();
            bossMaxHP = br.ReadInt32();
            bossCurrentHP = br.ReadInt32();
            bossElement = (Element)br.ReadByte();
            // Each call allocates a new six-element array, filled from six consecutive Int16
            // values.
            bossExpireTime = new short[6];
            for (int i = 0; i < 6; i++)
            {
                bossExpireTime[i] = br.ReadInt16();
            }
        }
    }

    public class WorldRaidBattleRecord
    {
        public byte ranking { get; set; }
        public string nickName { get; set; }
        public short characterID { get; set; }
        public int score { get; set; }
        public byte battleCount { get; set; }

        public static int Size
        {
            get
            {
                // 27 = ranking 1 + nickname 19 + characterID 2 + score 4 + battleCount 1.
                return 27;
            }
        }

        public void FromStream(BinaryReader br)
        {
            ranking = br.ReadByte();
            byte[] tmp = br.ReadBytes(19);
            string tmpString;
            tmpString = Encoding.UTF8.GetString(tmp);
            // Split keeps the whole 19-byte field when it has no NUL, so this read does not throw
            // on a missing terminator.
            nickName = tmpString.Split('\0')[0];
            characterID = br.ReadInt16();
            score = br.ReadInt32();
            battleCount = br.ReadByte();
        }
    }

    public class WorldRaidReward
    {
        public WorldRaidRewardType rewardType { get; set; }
        public byte ranking { get; set; }
        public ItemType itemType { get; set; }
        public short itemID { get; set; }
        public int itemCount { get; set; }

        public static int Size
        {
            get
            {
                // 9 = rewardType 1 + ranking 1 + itemType 1 + itemID 2 + itemCount 4.
                return 9;
            }
        }

        public void FromStream(BinaryReader br)
        {
            rewardType = (WorldRaidRewardType)br.ReadByte();
            ranking = br.ReadByte();
            itemType = (ItemType)br.ReadByte();
            itemID = br.ReadInt16();
            itemCount = br.ReadInt32();
        }
    }

    public class FacebookFriend
    {
        public string facebookID { get; set; }
        public string nickname { get; set; }
        public short[] lastLoginTime { get; set; }
        public short[] lastSentTime { get; set; }
        public short[] lastSummonedTime { get; set; }
        public short[] lastWakeUpTime { get; set; }
        public short characterID { get; set; }
        public byte characterLevel { get; set; }

        public static int Size
        {
            get
            {
                // 101 = facebookID 31 + nickname 19 + four six-value Int16 time arrays (4 × 12 =
                // 48) + characterID 2 + characterLevel 1.
                return 101;
            }
        }

        public void FromStream(BinaryReader br)
        {
            byte[] tmp = br.ReadBytes(31);
            string tmpString;
            tmpString = Encoding.UTF8.GetString(tmp);
            // Unlike the nickname below, this field is cut with IndexOf. The 31 bytes must
            // therefore contain a NUL, or Substring throws ArgumentOutOfRangeException.
            facebookID = tmpString.Substring(0, tmpString.IndexOf('\0'));
            tmp = br.ReadBytes(19);
            tmpString = Encoding.UTF8.GetString(tmp);
            nickname = tmpString.Split('\0')[0];

            // The four time arrays follow each other directly, six Int16 values each, in the order
            // login, sent, summoned, wake-up.
            lastLoginTime = new short[6];
            for (int i = 0; i < 6; i++)
            {
                lastLoginTime[i] = br.ReadInt16();
            }
            lastSentTime = new short[6];
            for (int i = 0; i < 6; i++)
            {
                lastSentTime[i] = br.ReadInt16();
            }
            lastSummonedTime = new short[6];
            for (int i = 0; i < 6; i++)
            {
                lastSummonedTime[i] = br.ReadInt16();
            }
            lastWakeUpTime = new short[6];
            for (int i = 0; i < 6; i++)
            {
                lastWakeUpTime[i] = br.ReadInt16();
            }
            characterID = br.ReadInt16();
            characterLevel = br.ReadByte();
        }
    }

    public class FacebookInvitationReward
    {
        public byte number { get; set; }
        public ItemType itemType { get; set; }
        public short itemID { get; set; }
        public int itemCount { get; set; }

        public static int Size
        {
            get
            {
                // 8 = number 1 + itemType 1 + itemID 2 + itemCount 4.
                return 8;
            }
        }

        public void FromStream(BinaryReader br)
        {
            number = br.ReadByte();
            itemType = (ItemType)br.ReadByte();
            itemID = br.ReadInt16();
            itemCount = br.ReadInt32();
        }
    }

    public class GuildBaseInfo
    {
        public string name { get; set; }
        public byte level { get; set; }
        public byte memberCount { get; set; }
        public byte mark { get; set; }

        public static int Size
        {
            get
            {
                // 52 = name 49 + level 1 + memberCount 1 + mark 1.
                return 52;
            }
        }

        public void FromStream(BinaryReader br)
        {
            byte[] tmp = br.ReadBytes(49);
            string tmpString;
            tmpString = Encoding.UTF8.GetString(tmp);
            // The 49 name bytes must contain a NUL; otherwise IndexOf returns -1 and Substring
            // throws.
            name = tmpString.Substring(0, tmpString.IndexOf('\0'));

            level = br.ReadByte();
            memberCount = br.ReadByte();
            mark = br.ReadByte();
        }
    }

    public class GuildMember
    {
        public string name { get; set; }
        public GuildPosition position { get; set; }
        public int contributionExp { get; set; }
        public int donationGold { get; set; }
        public byte donationCountPerDay { get; set; }
        public short characterID { get; set; }
        public short[] lastLoginTime { get; set; }

        public static int Size
        {
            get
            {
                // 43 = name 19 + position 1 + contributionExp 4 + donationGold 4 +
                // donationCountPerDay 1 + characterID 2 + lastLoginTime 12.
                return 43;
            }
        }

        public void FromStream(BinaryReader br)
        {
            byte[] tmp = br.ReadBytes(19);
            string tmpString;
            tmpString = Encoding.UTF8.GetString(tmp);
            name = tmpString.Split('\0')[0];

            position = (GuildPosition)br.ReadByte();
            contributionExp = br.ReadInt32();
            donationGold = br.ReadInt32();
            donationCountPerDay = br.ReadByte();
            characterID = br.ReadInt16();
            lastLoginTime = new short[6];
            for (int i = 0; i < 6; i++)
            {
                lastLoginTime[i] = br.ReadInt16();
            }
        }
    }

    public class GuildSkill
    {
        public short id { get; set; }
        public byte level { get; set; }

        public static int Size
        {
            get
            {
                // 3 = id 2 + level 1.
                return 3;
            }
        }

        public void FromStream(BinaryReader br)
        {
            id = br.ReadInt16();
            level = br.ReadByte();
        }
    }

    public class ExtractGem
    {
        public Grade grade { get; set; }
        public BuyType buyType { get; set; }
        public int price { get; set; }
        public short successRate { get; set; }

        public static int Size
        {
            get
            {
                // 8 = grade 1 + buyType 1 + price 4 + successRate 2.
                return 8;
            }
        }

        public void FromStream(BinaryReader br)
        {
            grade = (Grade)br.ReadByte();
            buyType = (BuyType)br.ReadByte();
            price = br.ReadInt32();
            successRate = br.ReadInt16();
        }
    }

    /// <summary>
    /// This record has a variable length, 6 + len bytes, so it has no Size property.
    /// </summary>
    public class LineInfo
    {
        public short fontSize { get; set; }
        public short lineIndex { get; set; }
        public string line { get; set; }

        public void FromStream(BinaryReader br)
        {
            fontSize = br.ReadInt16();
            lineIndex = br.ReadInt16();
            // The text has an Int16 byte-count prefix and is decoded in full, with no NUL cut. For
            // example, len 5 reads exactly 5 bytes. A negative len makes ReadBytes throw
            // ArgumentOutOfRangeException.
            short len = br.ReadInt16();
            byte[] tmp = br.ReadBytes(len);
            line = Encoding.UTF8.GetString(tmp);
        }
    }

    /// <summary>
    /// A fixed 12-byte record of three Int32 values, with no Size property.
    /// </summary>
    public class GuildReward
    {
        public int start { get; set; }
        public int end { get; set; }
        public int guildGold { get; set; }

        public void FromStream(BinaryReader br)
        {
            start = br.ReadInt32();
            end = br.ReadInt32();
            guildGold = br.ReadInt32();
        }
    }

    public class MemberReward
    {
        public int start { get; set; }
        public int end { get; set; }
        public ItemType itemType { get; set; }
        public short itemID { get; set; }
        public int itemCount { get; set; }

        public static int Size
        {
            get
            {
                // 15 = start 4 + end 4 + itemType 1 + itemID 2 + itemCount 4.
                return 15;
            }
        }

        public void FromStream(BinaryReader br)
        {
            start = br.ReadInt32();
            end = br.ReadInt32();
            itemType = (ItemType)br.ReadByte();
            itemID = br.ReadInt16();
            itemCount = br.ReadInt32();
        }
    }

    public class GuildRecord
    {
        public string name { get; set; }
        public int score { get; set; }

        public static int Size
        {
            get
            {
                // 53 = name 49 + score 4.
                return 53;
            }
        }

        public void FromStream(BinaryReader br)
        {
            byte[] tmp = br.ReadBytes(49);
            string tmpString;
            tmpString = Encoding.UTF8.GetString(tmp);
            // The same rule as GuildBaseInfo applies: the 49 name bytes need a NUL, or Substring
            // throws.
            name = tmpString.Substring(0, tmpString.IndexOf('\0'));
            score = br.ReadInt32();
        }
    }

    public class MemberRecord
    {
        public string nickName { get; set; }
        public int score { get; set; }

        public static int Size
        {
            get
            {
                // 23 = nickName 19 + score 4.
                return 23;
            }
        }

        public void FromStream(BinaryReader br)
        {
            byte[] tmp = br.ReadBytes(19);
            string tmpString;
            tmpString = Encoding.UTF8.GetString(tmp);
            nickName = tmpString.Split('\0')[0];
            score = br.ReadInt32();
        }
    }

    public class GuildDefenseInfo
    {
        public int season { get; set; }
        public int stageID { get; set; }
        public int totalScore { get; set; }
        public int maxScore { get; set; }
        public byte battleCount { get; set; }

        public static int Size
        {
            get
            {
                // 17 = four Int32 values (16) + battleCount 1.
                return 17;
            }
        }

        public void FromStream(BinaryReader br)
        {
            season = br.ReadInt32();
            stageID = br.ReadInt32();
            totalScore = br.ReadInt32();
            maxScore = br.ReadInt32();
            battleCount = br.ReadByte();
        }
    }

    /// <summary>
    /// Uses public fields rather than properties, but is filled from the stream in the same way as
    /// the other records.
    /// </summary>
    public class DailyRaidInfo
    {
        public long raidUID;
        public Element element;
        public int damage;
        public int count;
        public short[] lastBattleTime;

        public static int Size
        {
            get
            {
                // 29 = raidUID 8 + element 1 + damage 4 + count 4 + six Int16 values 12.
                return 29;
            }
        }

        public void FromStream(BinaryReader br)
        {
            raidUID = br.ReadInt64();
            element = (Element)br.ReadByte();
            damage = br.ReadInt32();
            count = br.ReadInt32();
            lastBattleTime = new short[6];
            for (int i = 0; i < 6; ++i)
            {
                lastBattleTime[i] = br.ReadInt16();
            }
        }
    }
}

/// <summary>
/// Base for every packet here. It passes the packet id to CalsaNexProtocol and exposes the
/// process-wide session id.
/// </summary>
public abstract class MRProtocol : CalsaNexProtocol
{
    public MRProtocol(UInt16 packetID)
        : base(packetID)
    {
    }

    /// <summary>
    /// There is one value for the whole process, not one per packet. Whichever packet last assigned
    /// sid decides what every later packet writes.
    /// </summary>
    static uint s_sid = 0;

    public static uint SID
    {
        get
        {
            return s_sid;
        }
    }

    /// <summary>
    /// An instance view of s_sid. Assigning it on any instance, as each server packet's
    /// DerializeBody does, changes it for all packets.
    /// </summary>
    public uint sid
    {
        get
        {
            return s_sid;
        }
        set
        {
            s_sid = value;
        }
    }
}

/// <summary>
/// Base for client-to-server packets. Each one here starts its body with sid (4 bytes) and then
/// userKey (8 bytes); those 12 bytes are the whole body of the request-only packets.
/// </summary>
public abstract class MRProtocol_CS : MRProtocol
{
    /// <summary>
    /// Filled when PKT_MR_SC_LOGIN is deserialized. After ResetUserKey, requests send 0 until the
    /// next login response arrives.
    /// </summary>
    public static long UserKey { get; internal set; }
    public static void ResetUserKey() { UserKey = 0; }

    public long userKey
    {
        get
        {
            return UserKey;
        }
    }

    public MRProtocol_CS(UInt16 packetID)
        : base(packetID)
    {
    }
}

public class PKT_MR_CS_CREATE_WELDATO_ACCOUNT : MRProtocol_CS
{
    public PKT_MR_CS_CREATE_WELDATO_ACCOUNT()
        : base((ushort)MR_PROTOCOL.CREATE_WELDATO_ACCOUNT)
    {
    }

    public string id { get; set; }
    public string pw { get; set; }
    public byte smsFlag { get; set; }
    public byte emailFlag { get; set; }
    public string phoneNumber { get; set; }
    public string code { get; set; }

    #region implemented
    protected override ushort BodySize
    {
        // 195 = sid 4 + userKey 8 + id 51 + pw 13 + smsFlag 1 + emailFlag 1 + phoneNumber 16 +
        // code 101. The added 16 is the phone field.
        get { return 179+16; }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);

        // A 51-byte field holding up to 50 text bytes plus a trailing NUL. id must be non-null,
        // since Encoding.GetBytes throws ArgumentNullException on null.
        byte[] idBuf = new byte[51];
        byte[] idStringBuf = Encoding.UTF8.GetBytes(id);
        Log.Error(idStringBuf.Length <= 50 && idStringBuf.Length > 0, "ID " + id + " 50자 이내여야 함");
        System.Buffer.BlockCopy(idStringBuf, 0, idBuf, 0, Math.Min(idStringBuf.Length, 50));
        bw.Write(idBuf);

        // A 13-byte password field holding at most 12 text bytes, so it always ends in NUL; pw
        // must be non-null.
        byte[] pwBuf = new byte[13];
        byte[] pwStringBuf = Encoding.UTF8.GetBytes(pw);
        Log.Error(pwStringBuf.Length <= 12 && pwStringBuf.Length >= 6, "암호 6~12자여야 함");
        System.Buffer.BlockCopy(pwStringBuf, 0, pwBuf, 0, Math.Min(pwStringBuf.Length, 12));
        bw.Write(pwBuf);

        bw.Write(smsFlag);
        bw.Write(emailFlag);
        // A null or empty phone number leaves all 16 bytes zero, so the body size stays fixed.
        byte[] phoneNumberBuf = new byte[16];
        byte[] phoneNumberStringBuf;
        if (phoneNumber != null && phoneNumber.Length > 0)
        {
            phoneNumberStringBuf = Encoding.UTF8.GetBytes(phoneNumber);
            Log.Error(phoneNumberStringBuf.Length <= 15, "Phone Number " + phoneNumber + " 50자 이내여야 함");
            System.Buffer.BlockCopy(phoneNumberStringBuf, 0, phoneNumberBuf, 0, Math.Min(phoneNumberStringBuf.Length, 15));
        }
        bw.Write(phoneNumberBuf);

        // As with the phone field, a null or empty code writes 101 zero bytes.
        byte[] codeBuf = new byte[101];
        if (code != null && code.Length > 0)
        {
            byte[] codeStringBuf = Encoding.UTF8.GetBytes(code);
            Log.Error(codeStringBuf.Length <= 100, "WeldaTo Code " + code + " 100자 미만이어야 함");
            System.Buffer.BlockCopy(codeStringBuf, 0, codeBuf, 0, Math.Min(codeStringBuf.Length, 100));
        }
        bw.Write(codeBuf);
    }
    #endregion
}

public class PKT_MR_CS_LOGIN_WELDATO : MRProtocol_CS
{
    public PKT_MR_CS_LOGIN_WELDATO()
        : base((ushort)MR_PROTOCOL.LOGIN_WELDATO)// 3
    {
    }

    public string deviceMD5 { get; set; }
    public string id { get; set; }
    public string pw { get; set; }
    public string dllMD5 { get; set; }
    public OSType osType { get; set; }
    public MarketType marketType { get; set; }
    public string platformID { get; set; }
    public string countryCode { get; set; }
    public string deviceInfo { get; set; }
    public short endProtocol { get; set; }

    #region implemented
    protected override ushort BodySize
    {
        // 143 = sid 4 + userKey 8 + deviceMD5 17 + id 51 + pw 13 + dllMD5 17 + osType 1 +
        // marketType 1 + platformID 5 + countryCode 3 + deviceInfo 21 + 2-byte trailer.
        get { return 143; }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);

        // Parses a hex string two characters per byte into the first 16 bytes, and the 17th byte
        // always stays zero. For example, "0aff" gives 0x0A and 0xFF, followed by zeros. The loop
        // stops at the first incomplete pair, so a null or short string leaves the rest zero. A
        // non-hex pair makes Convert.ToByte throw FormatException.
        byte[] deviceMD5Buf = new byte[17];
        for(int i=0; i<16; i++)
        {
            if (deviceMD5 == null || deviceMD5.Length < i*2 + 2)
                break;
            string token = deviceMD5.Substring(i*2, 2);
            deviceMD5Buf[i] = Convert.ToByte(token, 16);
        }
        bw.Write(deviceMD5Buf);

        byte[] idBuf = new byte[51];
        byte[] idStringBuf = Encoding.UTF8.GetBytes(id);
        Log.Error(idStringBuf.Length <= 50 && idStringBuf.Length > 0, "ID " + id + " 100자 이내여야 함");
        System.Buffer.BlockCopy(idStringBuf, 0, idBuf, 0, Math.Min(idStringBuf.Length, 50));
        bw.Write(idBuf);

        byte[] pwBuf = new byte[13];
        byte[] pwStringBuf = Encoding.UTF8.GetBytes(pw);
        Log.Error(pwStringBuf.Length <= 12 && pwStringBuf.Length >= 6, "암호 6~12자여야 함");
        System.Buffer.BlockCopy(pwStringBuf, 0, pwBuf, 0, Math.Min(pwStringBuf.Length, 12));
        bw.Write(pwBuf);

        // Uses the same two-characters-per-byte hex parse and 17-byte layout as deviceMD5.
        byte[] dllMD5Buf = new byte[17];
        for (int i = 0; i < 16; i++)
        {
            if (dllMD5 == null || dllMD5.Length < i * 2 + 2)
                break;
            string token = dllMD5.Substring(i * 2, 2);
            dllMD5Buf[i] = Convert.ToByte(token, 16);
        }
        bw.Write(dllMD5Buf);

        // Each enum is narrowed to a single byte.
        bw.Write((byte)osType);
        bw.Write((byte)marketType);
        // A null platformID writes five zero bytes; text longer than 4 bytes is cut after the
        // Log.Error check.
        byte[] platformIDBuf = new byte[5];
        if (platformID != null)
        {
            byte[] platformIDStringBuf = Encoding.UTF8.GetBytes(platformID);
            Log.Error(platformIDStringBuf.Length <= 4 && platformIDStringBuf.Length >= 0, "플랫폼ID " + platformID + " 0~4자여야 함");
            System.Buffer.BlockCopy(platformIDStringBuf, 0, platformIDBuf, 0, Math.Min(platformIDStringBuf.Length, 4));
        }
        bw.Write(platformIDBuf);

        byte[] countryCodeBuf = new byte[3];
        if (countryCode != null)
        {
            byte[] countryCodeStringBuf = Encoding.UTF8.GetBytes(countryCode);
            Log.Error(countryCodeStringBuf.Length <= 2 && countryCodeStringBuf.Length >= 0, "국가코드 " + countryCode + " 0~2자여야 함");
            System.Buffer.BlockCopy(countryCodeStringBuf, 0, countryCodeBuf, 0, Math.Min(countryCodeStringBuf.Length, 2));
        }
        bw.Write(countryCodeBuf);

        // There is no length check here: text beyond 20 bytes is dropped, and byte 21 stays NUL.
        byte[] deviceInfoBuf = new byte[21];
        if (deviceInfo != null)
        {
            byte[] deviceInfoStringBuf = Encoding.UTF8.GetBytes(deviceInfo);
            System.Buffer.BlockCopy(deviceInfoStringBuf, 0, deviceInfoBuf, 0, Math.Min(deviceInfoStringBuf.Length, 20));
        }
        bw.Write(deviceInfoBuf);

        // Writes the fixed Int16 value 208, which is the 2-byte trailer counted in BodySize.
        bw.Write((Int16)208);
    }

    public override string ToString()
    {
        return base.ToString();
    }

    #endregion
}


/// <summary>
/// Server reply to login. Deserializing it stores the session id and the user key that later client
/// requests send.
/// </summary>
public class PKT_MR_SC_LOGIN : MRProtocol
{
    public PKT_MR_SC_LOGIN()
        : base((ushort)MR_PROTOCOL.LOGIN)// 2
    {
    }

    public byte[] nickName;
    public byte[] aesKey;
    public byte[] aesArray;

    /// <summary>
    /// A private, setter-only property, so the key read from the stream goes straight into
    /// MRProtocol_CS.UserKey.
    /// </summary>
    long userKey
    {
        set { MRProtocol_CS.UserKey = value; }
    }
    public int gold { get; set; }
    public int cubic { get; set; }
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
    public byte postExists { get; set; }
    public byte review { get; set; }
    public byte vipGrade { get; set; }
    public int vipPoint { get; set; }
    public byte attendanceCnt { get; set; }
    public short[] serverTime { get; set; }
    public string NickName { get; set; }
    /// <summary>
    /// Both properties decode their whole raw buffer with no NUL cut, unlike NickName. They work
    /// only after DerializeBody has filled the buffers, because Encoding.GetString throws
    /// ArgumentNullException on null.
    /// </summary>
    public string AesKey { get { return Encoding.UTF8.GetString(aesKey); } }
    public string AesArray { get { return Encoding.UTF8.GetString(aesArray); } }

    #region implemented
    protected override ushort BodySize
    {
        get { return 0; }
    }

    /// <summary>
    /// Reads 132 bytes in total: sid 4, userKey 8, nickname 19, aesKey 33, aesArray 17, gold 4,
    /// cubic 4, socialPoint 2, three inventory bytes, nine Int16 point values 18, three flag bytes,
    /// vipPoint 4, attendanceCnt 1 and serverTime 12.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        // This stores into the static MRProtocol_CS.UserKey, so every client request serialized
        // afterwards carries it.
        userKey = br.ReadInt64();
        nickName = br.ReadBytes(19);
        NickName = Encoding.UTF8.GetString(nickName);
        // Split keeps the text before the first NUL, and keeps the whole field if there is none.
        NickName = NickName.Split('\0')[0];
        // The raw bytes are kept as they are and decoded only on demand by AesKey and AesArray.
        aesKey = br.ReadBytes(33);
        aesArray = br.ReadBytes(17);
        gold = br.ReadInt32();
        cubic = br.ReadInt32();
        socialPoint = br.ReadInt16();
        characterInventory = br.ReadByte();
        cardmonInventory = br.ReadByte();
        gemInventory = br.ReadByte();
        ep = br.ReadInt16();
        epLeftSec = br.ReadInt16();
        epDuration = br.ReadInt16();
        bp = br.ReadInt16();
        bpLeftSec = br.ReadInt16();
        bpDuration = br.ReadInt16();
        rp = br.ReadInt16();
        rpLeftSec = br.ReadInt16();
        rpDuration = br.ReadInt16();
        postExists = br.ReadByte();
        review = br.ReadByte();
        vipGrade = br.ReadByte();
        vipPoint = br.ReadInt32();
        attendanceCnt = br.ReadByte();
        serverTime = new short[6];
        for (int i = 0; i < 6; i++)
        {
            serverTime[i] = br.ReadInt16();
        }
    }

    #endregion implemented
}

public class PKT_MR_CS_TUTORIAL_CLEAR : MRProtocol_CS
{
    public PKT_MR_CS_TUTORIAL_CLEAR()
        : base((ushort)MR_PROTOCOL.TUTORIAL_CLEAR)
    {
        // The lists start empty so that BodySize and SerializeBody can count and iterate them
        // before the caller adds any ids.
        characters = new List<Int16>();
        cardmons = new List<Int16>();
        gems = new List<Int16>();
    }

    public string nickName { get; set; }
    public List<Int16> characters { get; set; }
    public List<Int16> cardmons { get; set; }
    public List<Int16> gems { get; set; }

    #region implemented
    protected override ushort BodySize
    {
        // 34 = sid 4 + userKey 8 + nickname 19 + three count bytes, and each id adds 2 bytes.
        // Example: 2 characters, 1 cardmon and 0 gems give 34 + 4 + 2 = 40.
        get { return (ushort)(34 + (2 * characters.Count) + (2 * cardmons.Count) + (2 * gems.Count)); }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        byte[] nick = new byte[19];
        // A nickname over 18 UTF-8 bytes throws OverflowException, so byte 19 always stays NUL. A
        // null nickName makes GetBytes throw ArgumentNullException.
        byte[] byteNickName = Encoding.UTF8.GetBytes(nickName);
        if(byteNickName.Length > 18)
            throw new OverflowException();
        Buffer.BlockCopy(byteNickName, 0, nick, 0, (byteNickName.Length < 19) ? byteNickName.Length : 19);
        bw.Write(nick);
        // Each count is cast to a byte, so each list must hold at most 255 ids for its count to
        // match the ids written after it.
        bw.Write((byte)characters.Count);
        bw.Write((byte)cardmons.Count);
        bw.Write((byte)gems.Count);
        // The ids follow the three counts in the same order: characters, then cardmons, then gems.
        foreach (Int16 i in characters)
        {
            bw.Write(i);
        }
        foreach (Int16 i in cardmons)
        {
            bw.Write(i);
        }
        foreach (Int16 i in gems)
        {
            bw.Write(i);
        }
    }
    #endregion
}

public class PKT_MR_SC_TUTORIAL_CLEAR : MRProtocol
{
    public PKT_MR_SC_TUTORIAL_CLEAR()
        : base((ushort)MR_PROTOCOL.TUTORIAL_CLEAR)
    {
    }

    public bool success { get; set; }

    #region implemented
    protected override ushort BodySize
    {
        // 5 = sid 4 + one boolean byte; ReadBoolean treats any nonzero byte as true.
        get { return 5; }
    }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        success = br.ReadBoolean();
    }
    #endregion
}

public class PKT_MR_SC_DISCONNECT : MRProtocol
{
    public PKT_MR_SC_DISCONNECT()
        : base((ushort)MR_PROTOCOL.DISCONNECT)
    {

    }

    public UInt16 protocol { get; set; }
    public UInt16 note { get; set; }

    #region implemented
    protected override ushort BodySize
    {
        // 8 = sid 4 + protocol 2 + note 2.
        get { return 8; }
    }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        protocol = br.ReadUInt16();
        note = br.ReadUInt16();
    }
    #endregion
}


public class PKT_MR_CS_TUTORIAL_INFO : MRProtocol_CS
{
    public PKT_MR_CS_TUTORIAL_INFO()
        : base((ushort)MR_PROTOCOL.TUTORIAL_INFO)
    {
    }

    #region implemented
    protected override ushort BodySize
    {
        // The body is only the shared sid and userKey.
        get { return 12; }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
    }
    #endregion
}

public class PKT_MR_SC_TUTORIAL_INFO : MRProtocol
{
    public PKT_MR_SC_TUTORIAL_INFO()
        : base((ushort)MR_PROTOCOL.TUTORIAL_INFO)
    {
    }

    public byte selectCharacterCount { get; set; }
    public byte selectCardmonCount { get; set; }
    public byte selectGemCount { get; set; }
    public Int16[] characters { get; set; }
    public Int16[] cardmons { get; set; }
    public Int16[] gems { get; set; }

    #region implemented
    protected override ushort BodySize
    {
        // 10 = sid 4 + six count bytes, plus 2 bytes per id. It reads the array lengths, so
        // DerializeBody must have run first. Example: 3, 2 and 1 ids give 10 + 6 + 4 + 2 = 22.
        get { return (ushort)(10 + 2 * characters.Length + 2 * cardmons.Length + 2 * gems.Length); }
    }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        // The count bytes alternate per kind: the select count comes first, then the array length.
        // Only the array lengths size the arrays below.
        selectCharacterCount = br.ReadByte();
        byte characterCount = br.ReadByte();
        selectCardmonCount = br.ReadByte();
        byte cardmonCount = br.ReadByte();
        selectGemCount = br.ReadByte();
        byte gemCount = br.ReadByte();

        // The arrays follow in the order characters, cardmons, gems, and a length of 0 gives an
        // empty array.
        characters = new Int16[characterCount];
        for (int i = 0; i < characterCount; i++)
        {
            characters[i] = br.ReadInt16();
        }

        cardmons = new Int16[cardmonCount];
        for (int i = 0; i < cardmonCount; i++)
        {
            cardmons[i] = br.ReadInt16();
        }

        gems = new Int16[gemCount];
        for (int i = 0; i < gemCount; i++)
        {
            gems[i] = br.ReadInt16();
        }
    }
    #endregion implmented
}


public class PKT_MR_CS_CHARACTER_INFO : MRProtocol_CS
{
    public PKT_MR_CS_CHARACTER_INFO()
        : base((ushort)MR_PROTOCOL.CHARACTER_INFO)
    {
    }

    #region implemented
    protected override ushort BodySize
    {
        get { return 12; }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
    }
    #endregion
}

public class PKT_MR_SC_CHARACTER_INFO : MRProtocol
{
    public PKT_MR_SC_CHARACTER_INFO()
        : base((ushort)MR_PROTOCOL.CHARACTER_INFO)
    {
    }

    public MR.Character[] characters { get; set; }

    #region implemented
    protected override ushort BodySize
    {
        // 5 = sid 4 + one count byte, plus MR.Character.Size per element; characters stays null
        // until DerializeBody runs.
        get { return (ushort)(5 + MR.Character.Size * characters.Length); }
    }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        byte arrLength = br.ReadByte();
        characters = new MR.Character[arrLength];
        // The elements sit back to back, so each FromStream must consume exactly its own record
        // for the next one to line up.
        for (int i = 0; i < arrLength; i++)
		{
            characters[i] = new MR.Character();
            characters[i].FromStream(br);
		}
    }
    #endregion implmented
}


public class PKT_MR_CS_CARDMON_INFO : MRProtocol_CS
{
    public PKT_MR_CS_CARDMON_INFO()
        : base((ushort)MR_PROTOCOL.CARDMON_INFO)
    {
    }

    #region implemented
    protected override ushort BodySize
    {
        get { return 12; }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
    }
    #endregion
}

public class PKT_MR_SC_CARDMON_INFO : MRProtocol
{
    public PKT_MR_SC_CARDMON_INFO()
        : base((ushort)MR_PROTOCOL.CARDMON_INFO)
    {
    }

    public MR.Cardmon[] cardmons { get; set; }

    #region implmented
    protected override ushort BodySize
    {
        // Computed like the character list: 5 bytes of header plus MR.Cardmon.Size per element.
        get { return (ushort)(5 + MR.Cardmon.Size * cardmons.Length); }
    }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        // arrayLength
        byte arrLength = br.ReadByte();
        cardmons = new MR.Cardmon[arrLength];
        for (int i = 0; i < arrLength; ++i )
        {
            cardmons[i] = new MR.Cardmon();
            cardmons[i].FromStream(br);
        }
    }
    #endregion
}


public class PKT_MR_CS_GEM_INFO : MRProtocol_CS
{
    public PKT_MR_CS_GEM_INFO()
        : base((ushort)MR_PROTOCOL.GEM_INFO)
    {
    }

    #region implemented
    protected override ushort BodySize
    {
        get { return 12; }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
    }
    #endregion
}

public class PKT_MR_SC_GEM_INFO : MRProtocol
{
    public PKT_MR_SC_GEM_INFO()
        : base((ushort)MR_PROTOCOL.GEM_INFO)
    {
    }

    public MR.Gem[] gems { get; set; }

    #region implemented
    protected override ushort BodySize
    {
        // 5 bytes of header plus MR.Gem.Size per element; gems must already be set by
        // DerializeBody.
        get { return (ushort)(5 + MR.Gem.Size * gems.Length); }
    }

    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        // arrayLength
        byte arrLength = br.ReadByte();
        gems = new MR.Gem[arrLength];
        for (int i = 0; i < arrLength; i++)
        {
            gems[i] = new MR.Gem();
            gems[i].FromStream(br);
        }
       
    }
    #endregion
}

public class PKT_MR_CS_GAMBLE_LIST : MRProtocol_CS
{
    public PKT_MR_CS_GAMBLE_LIST()
        : base((ushort)MR_PROTOCOL.GAMBLE_LIST)
    {
    }

    #region implemented
    protected override ushort BodySize
    {
        // The request body is only sid 4 + userKey 8.
        get { return 12; }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
    }
    #endregion
}
