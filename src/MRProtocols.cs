/*
 * Message classes for guild defense records and rewards, guild search, VIP gifts and daily raids,
 * each tied to an MR_PROTOCOL code through its base constructor. The _CS_ classes are requests:
 * SerializeBody writes sid and userKey plus any request fields, and BodySize returns the fixed
 * byte length of that body. The _SC_ classes are replies: DerializeBody reads the 4-byte sid
 * first, then counts and elements in wire order, building each element empty and letting its
 * FromStream read from the same reader. Each class works in one direction only; the other method
 * throws NotImplementedException.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MR;

public class PKT_MR_SC_GUILD_DEFENSE_MEMBER_REWARD : MRProtocol
{
	public MR.MemberReward[] memberRewardList { get; set; }
	
	public PKT_MR_SC_GUILD_DEFENSE_MEMBER_REWARD() : base((ushort)MR_PROTOCOL.GUILD_DEFENSE_MEMBER_REWARD) {}
	
	protected override ushort BodySize { get { return 0; } }
	
	protected override void SerializeBody(BinaryWriter bw) { throw new NotImplementedException(); }
	
	protected override void DerializeBody(BinaryReader br)
	{
		this.sid = br.ReadUInt32();
		
		// The count is one byte, so at most 255 rewards arrive; a count of 0 leaves an empty,
		// non-null array.
		byte count = br.ReadByte();
		memberRewardList = new MR.MemberReward[count];
		for(int i = 0; i < count; ++i) 
		{
			memberRewardList[i] = new MR.MemberReward();
			// Elements are read back to back from br, so each FromStream must consume exactly its
			// own bytes or every later element is misread.
			memberRewardList[i].FromStream(br);
		}
	}
}

public class PKT_MR_CS_GUILD_DEFENSE_GUILD_RECORD : MRProtocol_CS
{
	public PKT_MR_CS_GUILD_DEFENSE_GUILD_RECORD() : base((ushort)MR_PROTOCOL.GUILD_DEFENSE_GUILD_RECORD) {}	
	
	/// <summary>
	/// A fixed 12 for the sid and userKey written below; it must change if the type of either field
	/// does.
	/// </summary>
	protected override ushort BodySize { get { return 12; } }
	
	protected override void SerializeBody(BinaryWriter bw) 
	{
		bw.Write(sid);
		bw.Write(userKey);
	}
	
	protected override void DerializeBody(BinaryReader br) { throw new NotImplementedException(); }
}

public class PKT_MR_SC_GUILD_DEFENSE_GUILD_RECORD : MRProtocol
{
	public int guildScore { get; set; }
	public int guildRanking { get; set; }
	public MR.GuildRecord[] guildRecordList { get; set; }
	
	public PKT_MR_SC_GUILD_DEFENSE_GUILD_RECORD() : base((ushort)MR_PROTOCOL.GUILD_DEFENSE_GUILD_RECORD) {}
	
	protected override ushort BodySize { get { return 0; } }
	
	protected override void SerializeBody(BinaryWriter bw) { throw new NotImplementedException(); }
	
	protected override void DerializeBody(BinaryReader br)
	{
		this.sid = br.ReadUInt32();
		// Score and ranking come before the list count on the wire, so these reads must stay in
		// this order.
		this.guildScore = br.ReadInt32();
		this.guildRanking = br.ReadInt32();
		
		// This count is an Int32, not a byte as in other replies; a negative value makes the array
		// allocation throw OverflowException.
		int count = br.ReadInt32();
		guildRecordList = new MR.GuildRecord[count];
		for(int i = 0; i < count; ++i)
		{
			guildRecordList[i] = new MR.GuildRecord();
			guildRecordList[i].FromStream(br);
		}
	}
}

public class PKT_MR_CS_GUILD_DEFENSE_MEMBER_RECORD : MRProtocol_CS
{
	public PKT_MR_CS_GUILD_DEFENSE_MEMBER_RECORD() : base((ushort)MR_PROTOCOL.GUILD_DEFENSE_MEMBER_RECORD) {}	
	
	protected override ushort BodySize { get { return 12; } }
	
	protected override void SerializeBody(BinaryWriter bw) 
	{
		bw.Write(sid);
		bw.Write(userKey);
	}
	
	protected override void DerializeBody(BinaryReader br) { throw new NotImplementedException(); }
}

public class PKT_MR_SC_GUILD_DEFENSE_MEMBER_RECORD : MRProtocol
{
	public int memberRanking { get; set; }
	public MR.MemberRecord[] memberRecordList { get; set; }
	
	public PKT_MR_SC_GUILD_DEFENSE_MEMBER_RECORD() : base((ushort)MR_PROTOCOL.GUILD_DEFENSE_MEMBER_RECORD) {}
	
	protected override ushort BodySize { get { return 0; } }
	
	protected override void SerializeBody(BinaryWriter bw) { throw new NotImplementedException(); }
	
	protected override void DerializeBody(BinaryReader br)
	{
		this.sid = br.ReadUInt32();
		
		// The season key lies between sid and the count, so it must be consumed first to keep the
		// reader aligned.
		int seasonKey = br.ReadInt32();
		int count = br.ReadInt32();
		memberRecordList = new MR.MemberRecord[count];
		for(int i = 0; i < count; ++i)
		{
			memberRecordList[i] = new MR.MemberRecord();
			memberRecordList[i].FromStream(br);
		}
	}
}

public class PKT_MR_CS_GUILD_DEFENSE_INFO : MRProtocol_CS
{
	public PKT_MR_CS_GUILD_DEFENSE_INFO() : base((ushort)MR_PROTOCOL.GUILD_DEFENSE_INFO) {}
	
	protected override ushort BodySize { get { return 12; } }
	
	protected override void SerializeBody(BinaryWriter bw) 
	{
		bw.Write(sid);
		bw.Write(userKey);
	}
	
	protected override void DerializeBody(BinaryReader br) { throw new NotImplementedException(); }
}

public class PKT_MR_SC_GUILD_DEFENSE_INFO : MRProtocol
{
	/// <summary>
	/// Null until DerializeBody has run; each read replaces it with a new instance.
	/// </summary>
	public MR.GuildDefenseInfo gdi { get; set; }
	
	public PKT_MR_SC_GUILD_DEFENSE_INFO() : base((ushort)MR_PROTOCOL.GUILD_DEFENSE_INFO) {}
	
	protected override ushort BodySize { get { return 0; } }
	
	protected override void SerializeBody(BinaryWriter bw) { throw new NotImplementedException(); }
	
	protected override void DerializeBody(BinaryReader br)
	{
		this.sid = br.ReadUInt32();

		gdi = new MR.GuildDefenseInfo();
		gdi.FromStream(br);
	}
}

public class PKT_MR_CS_GUILD_DEFENSE_OLD_RECORD : MRProtocol_CS
{
	public PKT_MR_CS_GUILD_DEFENSE_OLD_RECORD() : base((ushort)MR_PROTOCOL.GUILD_DEFENSE_OLD_RECORD) {}	
	
	protected override ushort BodySize { get { return 12; } }
	
	protected override void SerializeBody(BinaryWriter bw) 
	{
		bw.Write(sid);
		bw.Write(userKey);
	}
	
	protected override void DerializeBody(BinaryReader br) { throw new NotImplementedException(); }
}

public class PKT_MR_SC_GUILD_DEFENSE_OLD_RECORD : MRProtocol
{
	public MR.GuildRecord[] guildRecordList { get; set; }
	public MR.MemberRecord[] memberRecordList { get; set; }
	
	public PKT_MR_SC_GUILD_DEFENSE_OLD_RECORD() : base((ushort)MR_PROTOCOL.GUILD_DEFENSE_OLD_RECORD) {}
	
	protected override ushort BodySize { get { return 0; } }
	
	protected override void SerializeBody(BinaryWriter bw) { throw new NotImplementedException(); }
	
	protected override void DerializeBody(BinaryReader br)
	{
		this.sid = br.ReadUInt32();
		
		// Both counts precede either list, so the second must be read before any guild record;
		// moving it after the first loop would take its bytes from a record.
		int guildRecordListCount = br.ReadInt32();
		int memberRecordListCount = br.ReadInt32();
		guildRecordList = new MR.GuildRecord[guildRecordListCount];
		for(int i = 0; i < guildRecordListCount; ++i)
		{
			guildRecordList[i] = new MR.GuildRecord();
			guildRecordList[i].FromStream(br);
		}
		
		memberRecordList = new MR.MemberRecord[memberRecordListCount];
		for(int i = 0; i < memberRecordListCount; ++i)
		{
			memberRecordList[i] = new MR.MemberRecord();
			memberRecordList[i].FromStream(br);
		}
	}
}

public class PKT_MR_CS_GUILD_SEARCH_LIST : MRProtocol_CS
{
	public string guildName { get;  set; }
	
	public PKT_MR_CS_GUILD_SEARCH_LIST() : base((ushort)MR_PROTOCOL.GUILD_SEARCH_LIST) {}

	/// <summary>
	/// 61 is 12 for sid and userKey plus 1 + 48, the two size arguments passed to
	/// StringToBinaryWriter below; keep them in step.
	/// </summary>
	protected override ushort BodySize { get { return 61; } }
	
	protected override void SerializeBody(BinaryWriter bw)
	{
		bw.Write(sid);
		bw.Write(userKey);
		
		// How a name shorter or longer than Variable.GuildMaxNameLength is padded or cut is
		// decided inside MRPacketUtil.StringToBinaryWriter.
		MRPacketUtil.StringToBinaryWriter(bw, guildName, 1, Variable.GuildMaxNameLength);
	}
	
	protected override void DerializeBody(BinaryReader br){ throw new NotImplementedException(); }
}

public class PKT_MR_SC_GUILD_SEARCH_LIST : MRProtocol
{
	/// <summary>
	/// A List rather than an array; each read replaces it with a new list, empty when the count
	/// byte is 0.
	/// </summary>
	public List<MR.GuildBaseInfo> searchedGuilds { get; set; }
	
	public PKT_MR_SC_GUILD_SEARCH_LIST() : base((ushort)MR_PROTOCOL.GUILD_SEARCH_LIST) {}

	protected override ushort BodySize { get { return 0; } }

	protected override void SerializeBody(BinaryWriter bw) { throw new NotImplementedException(); }

	protected override void DerializeBody(BinaryReader br)
	{
		this.sid = br.ReadUInt32();
		
		byte listSize = br.ReadByte();
		searchedGuilds = new List<MR.GuildBaseInfo>();
		
		for(int i = 0; i < listSize; ++i) 
		{
			MR.GuildBaseInfo guildInfo = new MR.GuildBaseInfo();
			guildInfo.FromStream(br);
			searchedGuilds.Add(guildInfo);
		}
	}
}

public class PKT_MR_CS_VIP_GIFT_INFO : MRProtocol_CS
{
	public PKT_MR_CS_VIP_GIFT_INFO() : base((ushort)MR_PROTOCOL.VIP_GIFT_INFO) {}
	
	protected override ushort BodySize { get { return 12; } }
	
	protected override void SerializeBody(BinaryWriter bw) 
	{
		bw.Write(sid);
		bw.Write(userKey);
	}
	
	protected override void DerializeBody(BinaryReader br) { throw new NotImplementedException(); }
}

public class PKT_MR_SC_VIP_GIFT_INFO : MRProtocol
{
	public byte giftLevel { get; set; }
	public byte buyType { get; set; }
	public int price { get; set; }
	public bool buyable { get; set; }
	public MR.ItemInfo[] items { get; set; }
	
	public PKT_MR_SC_VIP_GIFT_INFO() : base((ushort)MR_PROTOCOL.VIP_GIFT_INFO) {}
	
	protected override ushort BodySize { get { return 0; } }
	
	protected override void SerializeBody(BinaryWriter bw) { throw new NotImplementedException(); }
	
	protected override void DerializeBody(BinaryReader br)
	{
		this.sid = br.ReadUInt32();
		
		// Wire order is giftLevel, buyType, price, buyable, then the item count; buyType stays a
		// raw byte here, whereas PKT_MR_SC_BUY_VIP_GIFT casts it to BuyType.
		this.giftLevel = br.ReadByte();
		this.buyType = br.ReadByte();
		
		this.price = br.ReadInt32();
		// ReadBoolean consumes one byte, and any nonzero value reads as true.
		this.buyable = br.ReadBoolean();
		
		byte count = br.ReadByte();
		// One-byte count, so at most 255 items; each entry is created before FromStream fills it.
		items = new MR.ItemInfo[count];
		for(int i = 0; i < count; ++i)
		{
			items[i] = new MR.ItemInfo();
			items[i].FromStream(br);
		}
	}
}

public class PKT_MR_CS_BUY_VIP_GIFT : MRProtocol_CS
{
	public MR.BuyType buyType { get; set; }
	public int price { get; set; }
	
	public PKT_MR_CS_BUY_VIP_GIFT() : base((ushort)MR_PROTOCOL.BUY_VIP_GIFT) {}
	
	/// <summary>
	/// 17 = 12 for sid and userKey + 1 for buyType written as a byte + 4 for the Int32 price.
	/// </summary>
	protected override ushort BodySize { get { return 17; } }
	
	protected override void SerializeBody(BinaryWriter bw) 
	{
		bw.Write(sid);
		bw.Write(userKey);
		// Narrowed to its byte value so it takes the one byte counted in BodySize.
		bw.Write((byte)buyType);
		bw.Write(price);
	}
	
	protected override void DerializeBody(BinaryReader br) { throw new NotImplementedException(); }
}

public class PKT_MR_SC_BUY_VIP_GIFT : MRProtocol
{
	public MR.BuyType buyType { get; set; }
	public int total { get; set; }
	
	public PKT_MR_SC_BUY_VIP_GIFT() : base((ushort)MR_PROTOCOL.BUY_VIP_GIFT) {}
	
	protected override ushort BodySize { get { return 0; } }
	
	protected override void SerializeBody(BinaryWriter bw) { throw new NotImplementedException(); }
	
	protected override void DerializeBody(BinaryReader br)
	{
		this.sid = br.ReadUInt32();
	
		// The byte is cast without a range check, so a value outside BuyType's members is kept as
		// is.
		this.buyType = (BuyType) br.ReadByte();
		this.total = br.ReadInt32();
	}
}

public class PKT_MR_CS_DAILY_RAID_INFO : MRProtocol_CS
{
	public PKT_MR_CS_DAILY_RAID_INFO() : base((ushort)MR_PROTOCOL.DAILY_RAID_INFO) {}
	
	protected override ushort BodySize { get { return 12; } }
	
	protected override void SerializeBody(BinaryWriter bw) 
	{
		bw.Write(sid);
		bw.Write(userKey);
	}
	
	protected override void DerializeBody(BinaryReader br) { throw new NotImplementedException(); }
}

public class PKT_MR_SC_DAILY_RAID_INFO : MRProtocol
{
	public MR.DailyRaidInfo[] raidList { get; set; }
	
	public PKT_MR_SC_DAILY_RAID_INFO() : base((ushort)MR_PROTOCOL.DAILY_RAID_INFO) {}
	
	/// <summary>
	/// 5 covers the 4-byte sid and 1-byte count, plus DailyRaidInfo.Size per entry, so 3 raids give
	/// 5 + 3 × Size; raidList is null until DerializeBody runs, so reading this earlier throws
	/// NullReferenceException.
	/// </summary>
	protected override ushort BodySize { get { return (ushort)(5 + raidList.Length * MR.DailyRaidInfo.Size); } }
	
	protected override void SerializeBody(BinaryWriter bw) { throw new NotImplementedException(); }
	
	protected override void DerializeBody(BinaryReader br)
	{
		this.sid = br.ReadUInt32();	
		
		byte count = br.ReadByte();
		raidList = new MR.DailyRaidInfo[count];		
		for(int i = 0; i < count; ++i)
		{ 
			raidList[i] = new MR.DailyRaidInfo();	
			raidList[i].FromStream(br);
		}
	}
}
