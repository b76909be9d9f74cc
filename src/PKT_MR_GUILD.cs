/*
 * Defines request and reply packets for guild actions. Classes deriving from MRProtocol_CS write
 * sid, userKey and a fixed-size payload in SerializeBody. Classes deriving from MRProtocol read
 * sid, a one-byte result code and the reply fields in DerializeBody. Text travels as UTF-8 in
 * fixed-width fields: 49 bytes for guild names, 19 for nicknames and 301 for notices. Writers cap
 * the encoded text one byte short of its field and readers cut at the first NUL. Every outgoing
 * BodySize is 12 bytes for sid and userKey plus the payload width, and field order in each method
 * is the wire order the peer must match.
 */
using System;
using System.Text;
using System.IO;

public class PKT_MR_SC_GUILD_SEARCH : MRProtocol
{
    /// <summary>
    /// Result arrives as one byte and is cast without a range check, so a byte outside the listed
    /// values still becomes a Result value instead of raising an error.
    /// </summary>
    public enum Result : byte
    {
        Success					= 0,
		NotExistsGuild			= 1,
    }
    
    public PKT_MR_SC_GUILD_SEARCH.Result result { get; set; }
    public string guildName { get; set; }
    public string guildMasterNickname { get; set; }
    public string guildNotcie { get; set; }
    public byte guildLevel {get; set;}
	public byte guildMemberCount {get; set;}
	public byte guildMark {get; set;}
	public int guildCurrentGold {get; set;}
	
	public PKT_MR_SC_GUILD_SEARCH() : base((byte)MR_PROTOCOL.GUILD_SEARCH) {}
    protected override ushort BodySize { get { return 0; } }
	
    /// <summary>
    /// Reads a fixed 381-byte body: sid 4, result 1, guild name 49, master nickname 19, notice 301,
    /// then level, member count and mark at 1 byte each, and current gold 4. Every field is read
    /// whatever the result code, so a body that stops after the result leads to a short read or an
    /// end-of-stream error.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.result = (PKT_MR_SC_GUILD_SEARCH.Result)br.ReadByte();
        // ReadBytes returns fewer than 49 bytes only when the stream ends first; the decode and
        // cut below then work on whatever arrived.
        byte[] guildNameBuff = br.ReadBytes(49);
        this.guildName = Encoding.UTF8.GetString(guildNameBuff);
        // This cut needs a NUL somewhere in the 49 bytes. With none, IndexOf returns -1 and
        // Substring throws ArgumentOutOfRangeException, unlike the Split form used for the
        // nickname just below.
        this.guildName = this.guildName.Substring(0, this.guildName.IndexOf('\0'));
		byte[] guildMasterNicknameBuff = br.ReadBytes(19);
        this.guildMasterNickname = Encoding.UTF8.GetString(guildMasterNicknameBuff);
        // Split keeps the whole decoded text when no NUL is present, so a nickname that fills all
        // 19 bytes still decodes.
        this.guildMasterNickname = this.guildMasterNickname.Split('\0')[0];
        byte[] guildNotceBuff = br.ReadBytes(301);
        this.guildNotcie = Encoding.UTF8.GetString(guildNotceBuff);
        // The notice follows the same rule as the guild name: the 301-byte field must contain a
        // NUL for this Substring to succeed.
        this.guildNotcie = this.guildNotcie.Substring(0, this.guildNotcie.IndexOf('\0'));

        this.guildLevel = br.ReadByte();
        this.guildMemberCount = br.ReadByte();
        this.guildMark = br.ReadByte();
        // BinaryReader reads the four gold bytes little-endian; the writer on the other side must
        // use the same byte order.
        this.guildCurrentGold = br.ReadInt32();
    }

}

public class PKT_MR_CS_GUILD_JOIN_REQUEST_SEND : MRProtocol_CS
{
    public string guildName { get; set; }
    
    public PKT_MR_CS_GUILD_JOIN_REQUEST_SEND() : base((byte)MR_PROTOCOL.GUILD_JOIN_REQUEST_SEND) {}
    /// <summary>
    /// 61 is the 12 bytes counted for sid and userKey plus the 49-byte name field; a change to the
    /// field width must change this value too.
    /// </summary>
    protected override ushort BodySize { get { return 61; } }
    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
		// A new array starts as all zeros, so every byte after the copied name stays zero and
		// serves as the terminator that readers cut at.
		byte[] buff1 = new byte[49];
        // GetBytes throws ArgumentNullException if guildName was never set, so the property must
        // be assigned before serializing.
        byte[] id = Encoding.UTF8.GetBytes(this.guildName);
        // The limit counts encoded bytes, not characters, and stops at 48 so at least one zero
        // byte remains in the field. Sixteen three-byte UTF-8 characters make 48 bytes and pass;
        // seventeen make 51 and throw.
        if (id.Length > 48) throw new OverflowException();
        // Once the check has passed, id.Length is at most 48, so this copy always takes the whole
        // encoded name.
        Buffer.BlockCopy(id, 0, buff1, 0, id.Length < 49 ? id.Length : 49);
        // Writes all 49 bytes whatever the name length, which keeps the body at the size BodySize
        // reports.
        bw.Write(buff1);
    }
}

public class PKT_MR_SC_GUILD_JOIN_REQUEST_SEND : MRProtocol
{
    public enum Result : byte
    {
        Success					= 0,
        DBError					= 1,
		AlreadyInGuild			= 2,
		UserRequestFull			= 3,
		NotExistsGuild			= 4,
		GuildLocked				= 5,
		GuildRequestFull		= 6,
    }
    
    public PKT_MR_SC_GUILD_JOIN_REQUEST_SEND.Result result { get; set; }
    public string guildName { get; set; }
    
	public PKT_MR_SC_GUILD_JOIN_REQUEST_SEND() : base((byte)MR_PROTOCOL.GUILD_JOIN_REQUEST_SEND) {}
    protected override ushort BodySize { get { return 0; } }

    /// <summary>
    /// Reads 54 bytes: sid 4, result 1 and a 49-byte guild name. The name is read for every result
    /// code, so the field must be present even on failure.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.result = (PKT_MR_SC_GUILD_JOIN_REQUEST_SEND.Result)br.ReadByte();
		byte[] guildNameBuff = br.ReadBytes(49);
        this.guildName = Encoding.UTF8.GetString(guildNameBuff);
        // As in the search reply, this cut needs a NUL inside the 49 bytes; with none, IndexOf
        // gives -1 and Substring throws.
        this.guildName = this.guildName.Substring(0, this.guildName.IndexOf('\0'));
    }
}

public class PKT_MR_CS_GUILD_JOIN_REQUEST_CANCEL : MRProtocol_CS
{
    public PKT_MR_CS_GUILD_JOIN_REQUEST_CANCEL() : base((byte)MR_PROTOCOL.GUILD_JOIN_REQUEST_CANCEL) {}
    /// <summary>
    /// 12 covers only sid and userKey; this request carries no payload.
    /// </summary>
    protected override ushort BodySize { get { return (12); }}

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
    }
}

public class PKT_MR_SC_GUILD_JOIN_REQUEST_CANCEL : MRProtocol
{
    public enum Result : byte
    {
        Success					= 0,
		DBError					= 1,
		GuildLocked				= 2,
    }
    
    public PKT_MR_SC_GUILD_JOIN_REQUEST_CANCEL.Result result { get; set; }
    
	public PKT_MR_SC_GUILD_JOIN_REQUEST_CANCEL() : base((byte)MR_PROTOCOL.GUILD_JOIN_REQUEST_CANCEL) {}
    protected override ushort BodySize { get { return 0; } }

    /// <summary>
    /// The reply is just sid and the result byte, five bytes in all.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.result = (PKT_MR_SC_GUILD_JOIN_REQUEST_CANCEL.Result)br.ReadByte();
	}
}

public class PKT_MR_CS_GUILD_JOIN_REQUEST_ACCEPT : MRProtocol_CS
{
    public string accpetUserNickname { get; set; }

    public PKT_MR_CS_GUILD_JOIN_REQUEST_ACCEPT() : base((byte)MR_PROTOCOL.GUILD_JOIN_REQUEST_ACCEPT) {}
    /// <summary>
    /// 31 is 12 for sid and userKey plus the 19-byte nickname field.
    /// </summary>
    protected override ushort BodySize { get { return 31; }}

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
		byte[] nicknameBuff = new byte[19];
        byte[] id = Encoding.UTF8.GetBytes(this.accpetUserNickname);
        // The nickname cap is 18 encoded bytes, which leaves at least one zero byte in the 19-byte
        // field. Six three-byte characters make 18 bytes and pass; seven make 21 and throw.
        if (id.Length > 18) throw new OverflowException();
        Buffer.BlockCopy(id, 0, nicknameBuff, 0, id.Length < 19 ? id.Length : 19);
        bw.Write(nicknameBuff);
    }
}

public class PKT_MR_SC_GUILD_JOIN_REQUEST_ACCEPT : MRProtocol
{
    public enum Result : byte
    {
		Success					= 0,
		DBError					= 1,
		GuildLocked				= 2,
		NotInGuild				= 3,
		NotMember				= 4,
		NoAuth					= 5,
		MemberFull				= 6,
		NotExistsRequest		= 7,
    }
    
    public PKT_MR_SC_GUILD_JOIN_REQUEST_ACCEPT.Result result { get; set; }
    public string acceptUserNickname { get; set; }
    
	public PKT_MR_SC_GUILD_JOIN_REQUEST_ACCEPT() : base((byte)MR_PROTOCOL.GUILD_JOIN_REQUEST_ACCEPT) {}
    protected override ushort BodySize { get { return 0; } }

    /// <summary>
    /// Reads 24 bytes: sid 4, result 1 and a 19-byte nickname. The nickname is read whatever the
    /// result.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.result = (PKT_MR_SC_GUILD_JOIN_REQUEST_ACCEPT.Result)br.ReadByte();
		byte[] nicknameBuff = br.ReadBytes(19);
        this.acceptUserNickname = Encoding.UTF8.GetString(nicknameBuff);
        // This is cut at the first NUL, and kept whole if the 19 bytes contain no NUL.
        this.acceptUserNickname = this.acceptUserNickname.Split('\0')[0];
    }
}

public class PKT_MR_CS_GUILD_JOIN_REQUEST_REFUSAL : MRProtocol_CS
{
    public string refusalUserNickname { get; set; }

    public PKT_MR_CS_GUILD_JOIN_REQUEST_REFUSAL() : base((byte)MR_PROTOCOL.GUILD_JOIN_REQUEST_REFUSAL) {}
    /// <summary>
    /// 31 is 12 for sid and userKey plus the 19-byte nickname field.
    /// </summary>
    protected override ushort BodySize { get { return 31; }}

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
		byte[] buff = new byte[19];
        byte[] id = Encoding.UTF8.GetBytes(this.refusalUserNickname);
        // The same 18-byte cap as the accept request keeps a trailing zero byte in the field.
        if (id.Length > 18) throw new OverflowException();
        Buffer.BlockCopy(id, 0, buff, 0, id.Length < 19 ? id.Length : 19);
        bw.Write(buff);
    }
}

public class PKT_MR_SC_GUILD_JOIN_REQUEST_REFUSAL : MRProtocol
{
    public enum Result : byte
    {
		Success					= 0,
		DBError					= 1,
		GuildLocked				= 2,
		NotInGuild				= 3,
		NotMember				= 4,
		NoAuth					= 5,
		NotExistsRequest		= 6,
    }
    
    public PKT_MR_SC_GUILD_JOIN_REQUEST_REFUSAL.Result result { get; set; }
    public string refusalUserNickname { get; set; }
    
	public PKT_MR_SC_GUILD_JOIN_REQUEST_REFUSAL() : base((byte)MR_PROTOCOL.GUILD_JOIN_REQUEST_REFUSAL) {}
    protected override ushort BodySize { get { return 0; } }

    /// <summary>
    /// Reads sid, result and a 19-byte nickname, 24 bytes in all. Split keeps the whole text if no
    /// NUL is present.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.result = (PKT_MR_SC_GUILD_JOIN_REQUEST_REFUSAL.Result)br.ReadByte();
		byte[] nicknameBuff = br.ReadBytes(19);
        this.refusalUserNickname = Encoding.UTF8.GetString(nicknameBuff);
        this.refusalUserNickname = this.refusalUserNickname.Split('\0')[0];
    }
}

public class PKT_MR_CS_GUILD_JOIN_REQUEST_SENT : MRProtocol_CS
{
    public PKT_MR_CS_GUILD_JOIN_REQUEST_SENT() : base((byte)MR_PROTOCOL.GUILD_JOIN_REQUEST_SENT) {}
    /// <summary>
    /// No payload; the 12 bytes are sid and userKey.
    /// </summary>
    protected override ushort BodySize { get { return (12); }}

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
    }
}

public class PKT_MR_SC_GUILD_JOIN_REQUEST_SENT : MRProtocol
{
    public enum Result : byte
    {
        Success					= 0,
		NotExistsRequeset		= 1,
		NotExistsGuildInfo		= 2,
    }
    
    public PKT_MR_SC_GUILD_JOIN_REQUEST_SENT.Result result { get; set; }
    public string guildName { get; set; }
	public byte guildLevel {get; set;}
	public byte guildMemberCount {get; set;}
	public byte guildMark {get; set;}
    
	public PKT_MR_SC_GUILD_JOIN_REQUEST_SENT() : base((byte)MR_PROTOCOL.GUILD_JOIN_REQUEST_SENT) {}
    protected override ushort BodySize { get { return 0; } }

    /// <summary>
    /// Reads 57 bytes: sid 4, result 1, guild name 49, then level, member count and mark at one
    /// byte each, all read whatever the result code.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.result = (PKT_MR_SC_GUILD_JOIN_REQUEST_SENT.Result)br.ReadByte();
		byte[] guildNameBuf = br.ReadBytes(49);
        this.guildName = Encoding.UTF8.GetString(guildNameBuf);
        // Requires a NUL within the 49-byte name field, or Substring throws.
        this.guildName = this.guildName.Substring(0, this.guildName.IndexOf('\0'));
        this.guildLevel = br.ReadByte();
        this.guildMemberCount = br.ReadByte();
        this.guildMark = br.ReadByte();
    }
}


public class PKT_MR_CS_GUILD_JOIN_REQUEST_RECEIVED : MRProtocol_CS
{
    public PKT_MR_CS_GUILD_JOIN_REQUEST_RECEIVED() : base((byte)MR_PROTOCOL.GUILD_JOIN_REQUEST_RECEIVED) {}
    /// <summary>
    /// No payload beyond sid and userKey.
    /// </summary>
    protected override ushort BodySize { get { return 12; }}

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
    }
}

public class PKT_MR_SC_GUILD_JOIN_REQUEST_RECEIVED : MRProtocol
{
    public enum Result : byte
    {
        Success					= 0,
        NotInGuild				= 1,
		NotMember				= 2,
		NoAuth					= 3,
    }
    
    public PKT_MR_SC_GUILD_JOIN_REQUEST_RECEIVED.Result result { get; set; }
    public MR.FriendSimple []joinRequests { get; set; }
    
	public PKT_MR_SC_GUILD_JOIN_REQUEST_RECEIVED() : base((byte)MR_PROTOCOL.GUILD_JOIN_REQUEST_RECEIVED) {}
    protected override ushort BodySize { get { return 0; } }

    /// <summary>
    /// The list length is a single byte, so a reply holds 0 to 255 entries. A count of 0 yields an
    /// empty array, not null.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.result = (PKT_MR_SC_GUILD_JOIN_REQUEST_RECEIVED.Result)br.ReadByte();
        byte joinRequestCount = br.ReadByte();
        joinRequests = new MR.FriendSimple[joinRequestCount];
        // i is a byte; because the count is at most 255, i reaches the count and the loop stops
        // without wrapping around.
        for( byte i = 0; i < joinRequestCount; i++ )
        {
        	joinRequests[i] = new MR.FriendSimple();
        	// Each FromStream consumes its entry's bytes from the shared reader, so entries must
        	// be read in order with nothing read between them.
        	joinRequests[i].FromStream( br );
        }
    }
}

public class PKT_MR_CS_GUILD_CREATE : MRProtocol_CS
{
    public string guildName { get; set; }

    public PKT_MR_CS_GUILD_CREATE() : base((byte)MR_PROTOCOL.GUILD_CREATE) {}
    /// <summary>
    /// 61 is 12 for sid and userKey plus the 49-byte guild name.
    /// </summary>
    protected override ushort BodySize { get { return 61; } }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
		byte[] buff1 = new byte[49];
        byte[] id = Encoding.UTF8.GetBytes(this.guildName);
        // Same 48-byte cap as the join request, keeping a zero terminator in the 49-byte field.
        if (id.Length > 48) throw new OverflowException();
        Buffer.BlockCopy(id, 0, buff1, 0, id.Length < 49 ? id.Length : 49);
        bw.Write(buff1);
    }
}

public class PKT_MR_SC_GUILD_CREATE : MRProtocol
{
	public enum Result : byte
	{
		Success					= 0,
		DBError					= 1,
		AlreadyInGuild			= 2,
		EmptyString				= 3,
		InvalidStringFormat		= 4,
		DuplicatedGuildName		= 5,
		NotEnoughMoney			= 6,
	}
    
    public PKT_MR_SC_GUILD_CREATE.Result result { get; set; }
    public int remainingMoney { get; set; }
    
	public PKT_MR_SC_GUILD_CREATE() : base((byte)MR_PROTOCOL.GUILD_CREATE) {}
    protected override ushort BodySize { get { return 0; } }

    /// <summary>
    /// Reads nine bytes: sid 4, result 1 and remainingMoney as a little-endian Int32. The money
    /// value is read for every result code.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.result = (PKT_MR_SC_GUILD_CREATE.Result)br.ReadByte();
        this.remainingMoney = br.ReadInt32();
    }
}

public class PKT_MR_CS_GUILD_DELETE : MRProtocol_CS
{
	public PKT_MR_CS_GUILD_DELETE() : base((byte)MR_PROTOCOL.GUILD_DELETE) {}
    /// <summary>
    /// No payload beyond sid and userKey.
    /// </summary>
    protected override ushort BodySize { get { return (12); }}

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
    }
}

public class PKT_MR_SC_GUILD_DELETE : MRProtocol
{
    public enum Result : byte
    {
		Success					= 0,
		DBError					= 1,
		GuildLocked				= 2,
		NotInGuild				= 3,
		NotMember				= 4,
		NotMaster				= 5,
		ExistMembers			= 6,
    }
    
    public PKT_MR_SC_GUILD_DELETE.Result result { get; set; }
    
	public PKT_MR_SC_GUILD_DELETE() : base((byte)MR_PROTOCOL.GUILD_DELETE) {}
    protected override ushort BodySize { get { return 0; } }

    /// <summary>
    /// Reads only sid and the result byte.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.result = (PKT_MR_SC_GUILD_DELETE.Result)br.ReadByte();
    }
}

public class PKT_MR_CS_GUILD_INFO : MRProtocol_CS
{
    public PKT_MR_CS_GUILD_INFO() : base((byte)MR_PROTOCOL.GUILD_INFO) {}
    /// <summary>
    /// No payload beyond sid and userKey.
    /// </summary>
    protected override ushort BodySize { get { return 12; } }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
    }
}

public class PKT_MR_SC_GUILD_INFO : MRProtocol
{
    public enum Result : byte
    {
        Success					= 0,
		NotInGuild				= 1,
    }
    
    public PKT_MR_SC_GUILD_INFO.Result result { get; set; }
    
    public string guildName {get; set;}
    public string guildNotice { get; set; }
    public string guildMasterNickname { get; set; }
    public byte guildMark { get; set; }
	public byte guildLevel {get; set;}
    public int guildExp { get; set; }
    public int guildAccumulatedGold { get; set; }
    public int guildCurrentGold { get; set; }
    public MR.GuildMember[] guildMembers { get; set; }
    public MR.GuildSkill[] guildSKills { get; set; }
    
	public PKT_MR_SC_GUILD_INFO() : base((byte)MR_PROTOCOL.GUILD_INFO) {}
    protected override ushort BodySize { get { return 0; } }

    /// <summary>
    /// Reads 390 fixed bytes: sid 4, result 1, name 49, notice 301, master nickname 19, mark 1,
    /// level 1, three Int32 values 12, then member and skill counts at 1 byte each. Member entries
    /// and then skill entries follow. The text order differs from the search reply (name, notice,
    /// master here), and so does the order of mark and level, so the two layouts cannot share a
    /// reader.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.result = (PKT_MR_SC_GUILD_INFO.Result)br.ReadByte();
        byte[] guildNameBuff = br.ReadBytes(49);
        this.guildName = Encoding.UTF8.GetString(guildNameBuff);
        this.guildName = this.guildName.Substring(0, this.guildName.IndexOf('\0'));
        byte[] guildNoticeBuff = br.ReadBytes(301);
        this.guildNotice = Encoding.UTF8.GetString(guildNoticeBuff);
        // The 301-byte notice must contain a NUL or Substring throws, while the master nickname
        // below uses Split and tolerates a full field.
        this.guildNotice = this.guildNotice.Substring(0, this.guildNotice.IndexOf('\0'));
        byte[] guildMasterNicknameBuff = br.ReadBytes(19);
        this.guildMasterNickname = Encoding.UTF8.GetString(guildMasterNicknameBuff);
        this.guildMasterNickname = this.guildMasterNickname.Split('\0')[0];
        this.guildMark = br.ReadByte();
        this.guildLevel = br.ReadByte();
        this.guildExp = br.ReadInt32();
        this.guildAccumulatedGold = br.ReadInt32();
        this.guildCurrentGold = br.ReadInt32();
        // Both counts are read before either list, so with 2 members and 3 skills the stream holds
        // the byte 2, the byte 3, two member entries, then three skill entries.
        byte guildMembersCount = br.ReadByte();
        byte guildSkillsCount = br.ReadByte();

        // A member count of 0 leaves an empty array, and the skill list then starts right after
        // the counts.
        this.guildMembers = new MR.GuildMember[guildMembersCount];
        for( byte i = 0; i < guildMembersCount; i++ )
        {
            this.guildMembers[i] = new MR.GuildMember();
            this.guildMembers[i].FromStream( br );
        }
        
        // Skill entries begin right after the last member entry's bytes, so if
        // GuildMember.FromStream reads a different length than the peer writes, every skill is
        // read from the wrong offset.
        this.guildSKills= new MR.GuildSkill[guildSkillsCount];
        for( byte i = 0; i < guildSkillsCount; i++ )
        {
            this.guildSKills[i] = new MR.GuildSkill();
            this.guildSKills[i].FromStream( br );
        }

    }
}


public class PKT_MR_CS_GUILD_INFO_MODIFY : MRProtocol_CS
{
    public string notice { get; set; }
    
	public PKT_MR_CS_GUILD_INFO_MODIFY() : base((byte)MR_PROTOCOL.GUILD_INFO_MODIFY) {}
    /// <summary>
    /// 313 is 12 for sid and userKey plus the 301-byte notice field.
    /// </summary>
    protected override ushort BodySize { get { return 313; } }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
		byte[] buff1 = new byte[301];
        byte[] id = Encoding.UTF8.GetBytes(this.notice);
        // The cap is 300 encoded bytes, which leaves a zero terminator in the 301-byte field. A
        // hundred three-byte characters make exactly 300 and pass; a hundred and one throw.
        if (id.Length > 300) throw new OverflowException();
        Buffer.BlockCopy(id, 0, buff1, 0, id.Length < 301 ? id.Length : 301);
        bw.Write(buff1);
    }
}

public class PKT_MR_SC_GUILD_INFO_MODIFY : MRProtocol
{
	public enum Result : byte
	{
		Success					= 0,
		DBError					= 1,
		GuildLocked				= 2,
		NotInGuild				= 3,
		NotMember				= 4,
		NoAuth					= 5,
		InvalidStringFormat		= 6,
	}
	
    public PKT_MR_SC_GUILD_INFO_MODIFY.Result result { get; set; }
    public string notice { get; set; }
    
	public PKT_MR_SC_GUILD_INFO_MODIFY() : base((byte)MR_PROTOCOL.GUILD_INFO_MODIFY) {}
    protected override ushort BodySize { get { return 0; } }

    /// <summary>
    /// Reads 306 bytes: sid 4, result 1 and a 301-byte notice, whatever the result code.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.result = (PKT_MR_SC_GUILD_INFO_MODIFY.Result)br.ReadByte();
        byte[] noticeBuff = br.ReadBytes(301);
        this.notice = Encoding.UTF8.GetString(noticeBuff);
        // Requires a NUL inside the 301 bytes, or IndexOf returns -1 and Substring throws.
        this.notice = this.notice.Substring(0, this.notice.IndexOf('\0'));
    }
}

public class PKT_MR_CS_GUILD_SKILL_UPGRADE : MRProtocol_CS
{
    public short skillID { get; set; }

    public PKT_MR_CS_GUILD_SKILL_UPGRADE() : base((byte)MR_PROTOCOL.GUILD_SKILL_UPGRADE) {}
    /// <summary>
    /// 14 is 12 for sid and userKey plus two bytes for the short skillID.
    /// </summary>
    protected override ushort BodySize { get { return 14; }}

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
        // BinaryWriter writes a short as two little-endian bytes, matching the ReadInt16 in the
        // reply.
        bw.Write(this.skillID);
    }
}

public class PKT_MR_SC_GUILD_SKILL_UPGRADE : MRProtocol
{
    public enum Result : byte
    {
		Success					= 0,
		DBError					= 1,
		GuildLocked				= 2,
		NotInGuild				= 3,
		NotMember				= 4,
		NoAuth					= 5,
		InvalidSkillID			= 6,
		AlreadyMaxLevel			= 7,
		NotEnoughGold			= 8,
		NotEnoughGuildLevel		= 9,
    }
    
    public PKT_MR_SC_GUILD_SKILL_UPGRADE.Result result { get; set; }
    public int guildCurrentGold { get; set; }
    public short guildSkillID { get; set; }
    public byte guildSkillLevel { get; set; }
    
	public PKT_MR_SC_GUILD_SKILL_UPGRADE() : base((byte)MR_PROTOCOL.GUILD_SKILL_UPGRADE) {}
    protected override ushort BodySize { get { return 0; } }

    /// <summary>
    /// Reads 12 bytes: sid 4, result 1, current gold 4, skill id 2 and skill level 1, in that order
    /// and for every result code.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.result = (PKT_MR_SC_GUILD_SKILL_UPGRADE.Result)br.ReadByte();
        this.guildCurrentGold = br.ReadInt32();
        this.guildSkillID = br.ReadInt16();
        this.guildSkillLevel = br.ReadByte();
    }
}


public class PKT_MR_CS_GUILD_SET_POSITION : MRProtocol_CS
{
    public string memberNickname { get; set; }
    public MR.GuildPosition position { get; set; }

    public PKT_MR_CS_GUILD_SET_POSITION() : base((byte)MR_PROTOCOL.GUILD_SET_POSITION) {}
    /// <summary>
    /// 32 is 12 for sid and userKey, 19 for the nickname and 1 for the position byte.
    /// </summary>
    protected override ushort BodySize { get { return 32; }}

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
		byte[] nicknameBuff = new byte[19];
        byte[] id = Encoding.UTF8.GetBytes(this.memberNickname);
        // The 18-byte cap leaves the zero terminator in the 19-byte field before the position byte
        // follows.
        if (id.Length > 18) throw new OverflowException();
        Buffer.BlockCopy(id, 0, nicknameBuff, 0, id.Length < 19 ? id.Length : 19);
        bw.Write(nicknameBuff);
        // The cast writes exactly one byte for the position, and the reply reads it back as one
        // byte.
        bw.Write((byte)position);
    }
}

public class PKT_MR_SC_GUILD_SET_POSITION : MRProtocol
{
    public enum Result : byte
    {
		Success					= 0,
		DBError					= 1,
		GuildLocked				= 2,
		CannotSetMyself			= 3,
		NotInGuild				= 4,
		NotMember				= 5,
		NotMaster				= 6,
		NotExistsMember			= 7,
		SamePositoin			= 8,
		NotAllowedPosition		= 9,
        AlreadyExistsSubMaster  = 10,
        InvalidPosition         = 11
    }
    
    public PKT_MR_SC_GUILD_SET_POSITION.Result result { get; set; }
    public string memberNickname { get; set; }
    public MR.GuildPosition position { get; set; }
    
	public PKT_MR_SC_GUILD_SET_POSITION() : base((byte)MR_PROTOCOL.GUILD_SET_POSITION) {}
    protected override ushort BodySize { get { return 0; } }

    /// <summary>
    /// Reads 25 bytes: sid 4, result 1, nickname 19 and position 1.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.result = (PKT_MR_SC_GUILD_SET_POSITION.Result)br.ReadByte();
		byte[] nicknameBuff = br.ReadBytes(19);
        this.memberNickname = Encoding.UTF8.GetString(nicknameBuff);
        this.memberNickname = this.memberNickname.Split('\0')[0];
        // The byte is cast to MR.GuildPosition without a range check, so an unlisted value passes
        // through unchanged.
        this.position = (MR.GuildPosition)br.ReadByte();
    }
}

public class PKT_MR_CS_GUILD_SET_MARK : MRProtocol_CS
{
    public byte mark { get; set; }

    public PKT_MR_CS_GUILD_SET_MARK() : base((byte)MR_PROTOCOL.GUILD_SET_MARK) {}
    /// <summary>
    /// 13 is 12 for sid and userKey plus the single mark byte.
    /// </summary>
    protected override ushort BodySize { get { return 13; }}

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
        bw.Write(mark);
    }
}

public class PKT_MR_SC_GUILD_SET_MARK : MRProtocol
{
    public enum Result : byte
    {
		Success					= 0,
		DBError					= 1,
		GuildLocked				= 2,
		NotInGuild				= 3,
		NotMember				= 4,
		NoAuth					= 5,
		SameMark				= 6,
		InvalidMark				= 7,
        NotEnoughGuildLevel    = 8
    }
    
    public PKT_MR_SC_GUILD_SET_MARK.Result result { get; set; }
    public byte mark { get; set; }
    
	public PKT_MR_SC_GUILD_SET_MARK() : base((byte)MR_PROTOCOL.GUILD_SET_MARK) {}
    protected override ushort BodySize { get { return 0; } }

    /// <summary>
    /// Reads six bytes: sid, result and the mark byte, for every result code.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.result = (PKT_MR_SC_GUILD_SET_MARK.Result)br.ReadByte();
        this.mark = br.ReadByte();
    }
}
public class PKT_MR_CS_GUILD_BAN_MEMBER : MRProtocol_CS
{
    public string memberNickname { get; set; }

    public PKT_MR_CS_GUILD_BAN_MEMBER() : base((byte)MR_PROTOCOL.GUILD_BAN_MEMBER) {}
    /// <summary>
    /// 31 is 12 for sid and userKey plus the 19-byte nickname.
    /// </summary>
    protected override ushort BodySize { get { return 31; }}

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
		byte[] nicknameBuff = new byte[19];
        byte[] id = Encoding.UTF8.GetBytes(this.memberNickname);
        // Same 18-byte nickname cap as the other nickname requests.
        if (id.Length > 18) throw new OverflowException();
        Buffer.BlockCopy(id, 0, nicknameBuff, 0, id.Length < 19 ? id.Length : 19);
        bw.Write(nicknameBuff);
    }
}

public class PKT_MR_SC_GUILD_BAN_MEMBER : MRProtocol
{
    public enum Result : byte
    {
		Success					= 0,
		DBError					= 1,
		GuildLocked				= 2,
		CannotBanMyself			= 3,
		NotInGuild				= 4,
		NotMember				= 5,
		NotMaster				= 6,
		NotExistsMember			= 7,
    }
    
    public PKT_MR_SC_GUILD_BAN_MEMBER.Result result { get; set; }
    public string memberNickname { get; set; }
    
	public PKT_MR_SC_GUILD_BAN_MEMBER() : base((byte)MR_PROTOCOL.GUILD_BAN_MEMBER) {}
    protected override ushort BodySize { get { return 0; } }

    /// <summary>
    /// Reads 24 bytes: sid 4, result 1 and a 19-byte nickname cut at the first NUL if one is
    /// present.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.result = (PKT_MR_SC_GUILD_BAN_MEMBER.Result)br.ReadByte();
		byte[] nicknameBuff = br.ReadBytes(19);
        this.memberNickname = Encoding.UTF8.GetString(nicknameBuff);
        this.memberNickname = this.memberNickname.Split('\0')[0];
    }
}

public class PKT_MR_CS_GUILD_LEAVE : MRProtocol_CS
{
	public PKT_MR_CS_GUILD_LEAVE() : base((byte)MR_PROTOCOL.GUILD_LEAVE) {}
    /// <summary>
    /// No payload beyond sid and userKey.
    /// </summary>
    protected override ushort BodySize { get { return (12); }}

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
    }
}

public class PKT_MR_SC_GUILD_LEAVE : MRProtocol
{
    public enum Result : byte
    {
		Success					= 0,
		DBError					= 1,
		GuildLocked				= 2,
		NotInGuild				= 3,
		NotMember				= 4,
		NotAllowLeave			= 5,
    }
    
    public PKT_MR_SC_GUILD_LEAVE.Result result { get; set; }
    
	public PKT_MR_SC_GUILD_LEAVE() : base((byte)MR_PROTOCOL.GUILD_LEAVE) {}
    protected override ushort BodySize { get { return 0; } }

    /// <summary>
    /// Reads only sid and the result byte.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        this.sid = br.ReadUInt32();
        this.result = (PKT_MR_SC_GUILD_LEAVE.Result)br.ReadByte();
    }
}

public class PKT_MR_CS_GUILD_DONATE : MRProtocol_CS
{
    public int donationGold { get; set; }

    public PKT_MR_CS_GUILD_DONATE() : base((byte)MR_PROTOCOL.GUILD_DONATE) {}
    /// <summary>
    /// 16 is 12 for sid and userKey plus four bytes for the Int32 donation.
    /// </summary>
    protected override ushort BodySize { get { return 16; }}

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(this.sid);
        bw.Write(this.userKey);
        // Written as four little-endian bytes; no range check is applied here, so zero or negative
        // amounts go out as given.
        bw.Write(this.donationGold);
    }
}
