/*
 * Defines the binary packets for several features: the first-purchase event, in-app payment,
 * notes, world raid, conversion, invitation rewards and guilds. Each feature has a pair of classes
 * that pass the same MR_PROTOCOL id to their base constructor. The MRProtocol_CS classes only
 * write: SerializeBody emits sid, then userKey, then the body fields in a fixed order, and
 * BodySize returns the byte count of that layout. The MRProtocol classes only read: DerializeBody
 * reads sid and then the fields in the sender's order, and the unused direction throws
 * NotSupportedException. Lists arrive as a one-byte count followed by that many elements, so an
 * incoming list holds 0 to 255 entries.
 */
using System;
using System.IO;
using System.Text;

using MR;

#region 골드이벤트
/// <summary>
/// Reads the first-purchase event state: sid, two flags, then exactly six Int16 values into
/// endTime, which is 18 bytes in total.
/// </summary>
public class PKT_MR_SC_FIRST_PURCHASE_EVENT_INFO : MRProtocol
{
    public bool isOpened { get; set; }
    public bool existsPurchaseInfo { get; set; }
    public short[] endTime { get; set; }
        
    public PKT_MR_SC_FIRST_PURCHASE_EVENT_INFO() : base((ushort)MR_PROTOCOL.FIRST_PURCHASE_EVENT_INFO) { }
    /// <summary>
    /// Returns 0 because this packet is only read; SerializeBody throws, so this size never
    /// describes a written body.
    /// </summary>
    protected override ushort BodySize
    { get { return 0; } }

    protected override void SerializeBody(BinaryWriter bw) { throw new System.NotSupportedException(); }
    /// <summary>
    /// The read order must match the sender byte for byte, because every later field is read from
    /// wherever the previous one ended.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        isOpened = br.ReadBoolean();
        existsPurchaseInfo = br.ReadBoolean();

        // A new six-element array is created on each read, so endTime always holds exactly six
        // values after deserialization.
        endTime = new short[ 6 ];

        for ( int i = 0; i < 6; ++i )
        {
            endTime[ i ] = br.ReadInt16();
        }        
    }
}
#endregion



#region 인앱결재

/// <summary>
/// Payment request that packs two strings into fixed-width, zero-padded byte fields, plus a
/// variable-length list of one-byte package item ids.
/// </summary>
public class PKT_MR_CS_PAY_KT_OLLEH : MRProtocol_CS
{
    public byte cubicPriceID { get; set; }
    public string trid { get; set; }
    public string productID { get; set; }
    public int addCubic { get; set; }
    public int addEventCubic { get; set; }
    public System.Collections.Generic.List<byte> packageItemIDList { get; set; }

    public PKT_MR_CS_PAY_KT_OLLEH() : base((ushort)MR_PROTOCOL.PAY_KT_OLLEH)
    {
        packageItemIDList = new System.Collections.Generic.List<byte>();
    }
    /// <summary>
    /// The size is 4 sid + 8 userKey + 1 cubicPriceID + 65 trid + 41 productID + 4 + 4 cubic
    /// amounts + 1 count byte, which is 128, plus one byte per package item. For example, three
    /// items give 131.
    /// </summary>
    protected override ushort BodySize
    { get { return ( ushort )( 4 + 8 + 1 + 65 + 41 + 4 + 4 + 1 + packageItemIDList.Count ); } }

    protected override void SerializeBody( BinaryWriter bw )
    {
		bw.Write( sid );
		bw.Write( userKey );
        bw.Write( cubicPriceID );

        // The 65-byte buffer starts zero-filled and at most 64 encoded bytes are copied into it,
        // so the last byte is always zero. For example, "ABC" is written as 3 bytes followed by 62
        // zeros. A longer trid is cut at 64 bytes, and a null trid makes GetBytes throw
        // ArgumentNullException.
        byte[] tridBuffer = new byte[ 64 + 1 ];
        byte[] tridEncBuffer = UnicodeEncoding.UTF8.GetBytes( trid );
        // Log.Error receives the check that the encoded length is 1 to 64 bytes, but the copy
        // below still runs whatever the check gives.
        Shared.UnityDebug.Log.Error( tridEncBuffer.Length <= 64 && tridEncBuffer.Length > 0, string.Format( "ID {0}, {1}자 이내여야 함", trid, 64 ) );
        System.Buffer.BlockCopy( tridEncBuffer, 0, tridBuffer, 0, System.Math.Min( tridEncBuffer.Length, 64 ) );
        bw.Write( tridBuffer );

        // Uses the same fixed-width scheme as trid, with 41 bytes: up to 40 UTF-8 bytes of
        // productID followed by at least one zero byte.
        byte[] productIdBuffer = new byte[ 40 + 1 ];
        byte[] productIdEncBuffer = UnicodeEncoding.UTF8.GetBytes( productID );
        Shared.UnityDebug.Log.Error( productIdEncBuffer.Length <= 40 && productIdEncBuffer.Length > 0, string.Format( "ID {0}, {1}자 이내여야 함", productID, 40 ) );
        System.Buffer.BlockCopy( productIdEncBuffer, 0, productIdBuffer, 0, System.Math.Min( productIdEncBuffer.Length, 40 ) );
        bw.Write( productIdBuffer );

        bw.Write( addCubic );
        bw.Write( addEventCubic );

        // The count byte comes before the items, so the reader knows how many single-byte ids
        // follow. This is the only variable part of BodySize.
        bw.Write( ( byte )packageItemIDList.Count );
        for ( int i = 0; i < packageItemIDList.Count; ++i )
        {
            bw.Write( packageItemIDList[ i ] );
        }
	}

	protected override void DerializeBody( BinaryReader br ) { throw new System.NotSupportedException(); }
}

/// <summary>
/// Payment reply of 17 bytes: sid, the added and total cubic amounts, then the one-byte VIP grade
/// and the Int32 VIP point.
/// </summary>
public class PKT_MR_SC_PAY_KT_OLLEH : MRProtocol
{
	public int addCubic { get; set; }
	public int totalCubic { get; set; }

	// VIP등급 정보.
	public byte vipGrade { get; set; }
	public int vipPoint { get; set; }

	public PKT_MR_SC_PAY_KT_OLLEH() : base((ushort)MR_PROTOCOL.PAY_KT_OLLEH) { }
	protected override ushort BodySize
	{ get { return 0; } }

	protected override void SerializeBody( BinaryWriter bw ) { throw new System.NotSupportedException(); }
	protected override void DerializeBody( BinaryReader br )
	{
		sid = br.ReadUInt32();
		addCubic = br.ReadInt32();
		totalCubic = br.ReadInt32();

		vipGrade = br.ReadByte();
		vipPoint = br.ReadInt32();
	}
}
#endregion

#region 길드우편
/// <summary>
/// Note list request of 16 bytes: sid, userKey and the Int32 index.
/// </summary>
public class PKT_MR_CS_NOTE_INFO : MRProtocol_CS
{
    public int index { get; set; }

    public PKT_MR_CS_NOTE_INFO() : base( (ushort)MR_PROTOCOL.NOTE_INFO ) { }
    protected override ushort BodySize
    { get { return ( ushort )( 4 + 8 + 4 ); } }

    protected override void SerializeBody( BinaryWriter bw )
    {
        bw.Write( sid );
        bw.Write( userKey );
        bw.Write( index );
    }

    protected override void DerializeBody( BinaryReader br )
    { throw new System.NotSupportedException(); }
}

/// <summary>
/// Note list reply: a count byte, then that many notes, each parsed by Note.FromStream from the
/// same reader.
/// </summary>
public class PKT_MR_SC_NOTE_INFO : MRProtocol
{
    public MR.Note[] notes { get; set; }
    public PKT_MR_SC_NOTE_INFO() : base( (ushort)MR_PROTOCOL.NOTE_INFO ) { }
    protected override ushort BodySize
    { get { return 0; } }

    protected override void SerializeBody( BinaryWriter bw ) { throw new System.NotSupportedException(); }
    protected override void DerializeBody( BinaryReader br )
    {
        sid = br.ReadUInt32();
        byte count = br.ReadByte();
        // The array is sized from the count byte, so a count of 0 yields an empty array rather
        // than null. Each Note consumes its own bytes before the next one starts.
        notes = new MR.Note[ ( int )count ];
        for(int i=0; i< count; ++i)
        {
            MR.Note note = new MR.Note();           
            note.FromStream( br );
            notes[ i ] = note;
        }
            
    }
}
/// <summary>
/// Delete request of 20 bytes: sid, userKey and the 8-byte noteKey.
/// </summary>
public class PKT_MR_CS_DELETE_NOTE : MRProtocol_CS
{
    public long noteKey { get; set; }

    public PKT_MR_CS_DELETE_NOTE() : base( (ushort)MR_PROTOCOL.DELETE_NOTE ) { }
    protected override ushort BodySize
    { get { return ( ushort )( 4 + 8 + 8 ); } }

    protected override void SerializeBody( BinaryWriter bw )
    {
        bw.Write( sid );
        bw.Write( userKey );
        bw.Write( noteKey );
    }

    protected override void DerializeBody( BinaryReader br )
    { throw new System.NotSupportedException(); }
}

/// <summary>
/// Delete reply: a success flag followed by the noteKey it refers to, 13 bytes in total.
/// </summary>
public class PKT_MR_SC_DELETE_NOTE : MRProtocol
{
    public bool success { get; set; }
    public long noteKey { get; set; }   

    public PKT_MR_SC_DELETE_NOTE() : base( (ushort)MR_PROTOCOL.DELETE_NOTE ) { }
    protected override ushort BodySize
    { get { return 0; } }

    protected override void SerializeBody( BinaryWriter bw ) { throw new System.NotSupportedException(); }
    protected override void DerializeBody( BinaryReader br )
    {
        sid = br.ReadUInt32();
        success = br.ReadBoolean();
        noteKey = br.ReadInt64();
    }
}

/// <summary>
/// Send-note request of 132 bytes: sid and userKey (12), a 19-byte recipient field and a 101-byte
/// message field.
/// </summary>
public class PKT_MR_CS_SEND_NOTE : MRProtocol_CS
{
    public string recipient { get; set; }
    public string message { get; set; }

    public PKT_MR_CS_SEND_NOTE() : base( (ushort)MR_PROTOCOL.SEND_NOTE ) { }
    protected override ushort BodySize
    { get { return ( ushort )( 4 + 8 + 19 + 101 ); } }

    protected override void SerializeBody( BinaryWriter bw )
    {
        bw.Write( sid );
        bw.Write( userKey );

        // The recipient field holds up to 18 UTF-8 bytes in a zero-filled 19-byte buffer, and
        // anything longer is cut at 18. A nickname of 6 three-byte characters (18 bytes) fits
        // exactly; 7 such characters would be cut to 6.
        byte[] sendNicknameBuffer = new byte[ 18 + 1 ];
        byte[] sendNicknameEncBuffer = UnicodeEncoding.UTF8.GetBytes( recipient );
        Shared.UnityDebug.Log.Error( sendNicknameEncBuffer.Length <= 18 && sendNicknameEncBuffer.Length > 0, string.Format( "닉네임 {0} 18바이트 이내여야 함", recipient ) );
        System.Buffer.BlockCopy( sendNicknameEncBuffer, 0, sendNicknameBuffer, 0, System.Math.Min( sendNicknameEncBuffer.Length, 18 ) );
        bw.Write( sendNicknameBuffer );

        // The message field works the same way, with a 101-byte buffer and at most 100 encoded
        // bytes, so the final byte is always zero.
        byte[] txtBuffer = new byte[ 100 + 1 ];
        byte[] txtEncBuffer = UnicodeEncoding.UTF8.GetBytes( message );
        Shared.UnityDebug.Log.Error( txtEncBuffer.Length <= 100 && txtEncBuffer.Length > 0, string.Format( "메세지 {0} 100바이트 이내여야 함", message ) );
        System.Buffer.BlockCopy( txtEncBuffer, 0, txtBuffer, 0, System.Math.Min( txtEncBuffer.Length, 100 ) );
        bw.Write( txtBuffer );       
    }

    protected override void DerializeBody( BinaryReader br )
    { throw new System.NotSupportedException(); }
}

public class PKT_MR_SC_SEND_NOTE : MRProtocol
{
    public MR.SendNoteResult result { get; set; }

    public PKT_MR_SC_SEND_NOTE() : base( (ushort)MR_PROTOCOL.SEND_NOTE ) { }
    protected override ushort BodySize
    { get { return 0; } }

    protected override void SerializeBody( BinaryWriter bw ) { throw new System.NotSupportedException(); }
    /// <summary>
    /// Casting the byte to SendNoteResult accepts any value 0 to 255, including values that match
    /// no named member of the enum.
    /// </summary>
    protected override void DerializeBody( BinaryReader br )
    {
        sid = br.ReadUInt32();
        result = (MR.SendNoteResult)br.ReadByte();
    }
}

/// <summary>
/// Refresh request with no body beyond sid and userKey (12 bytes).
/// </summary>
public class PKT_MR_CS_REFRESH_NOTE : MRProtocol_CS
{
    public PKT_MR_CS_REFRESH_NOTE() : base( (ushort)MR_PROTOCOL.REFRESH_NOTE ) { }
    protected override ushort BodySize
    { get { return ( ushort )( 4 + 8 ); } }

    protected override void SerializeBody( BinaryWriter bw )
    {
        bw.Write( sid );
        bw.Write( userKey );
    }

    protected override void DerializeBody( BinaryReader br )
    { throw new System.NotSupportedException(); }
}

public class PKT_MR_SC_REFRESH_NOTE : MRProtocol
{
    public PKT_MR_SC_REFRESH_NOTE() : base((ushort)MR_PROTOCOL.REFRESH_NOTE) { }
    /// <summary>
    /// Unlike the other incoming packets, this one reports 4, which matches the single UInt32 sid
    /// that it reads.
    /// </summary>
    protected override ushort BodySize
    { get { return 4; } }

    protected override void SerializeBody( BinaryWriter bw ) { throw new System.NotSupportedException(); }
    protected override void DerializeBody( BinaryReader br )
    {
        sid = br.ReadUInt32();
    }
}

#endregion


#region 월드레이드

/// <summary>
/// Raid list request of 13 bytes: sid (4), userKey (8) and manualRefresh, which BinaryWriter writes
/// as one byte.
/// </summary>
public class PKT_MR_CS_WORLD_RAID_LIST : MRProtocol_CS
{
    public bool manualRefresh { get; set; }

    public PKT_MR_CS_WORLD_RAID_LIST() : base((ushort)MR_PROTOCOL.WORLD_RAID_LIST) { }
    protected override ushort BodySize
    { get { return 13; } }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        bw.Write(manualRefresh);
    }

    protected override void DerializeBody(BinaryReader br)
    { throw new System.NotSupportedException(); }
}

public class PKT_MR_SC_WORLD_RAID_LIST : MRProtocol
{
    public MR.WorldRaidListResult result { get; set; }
    public Int16[] nextAutoRefreshTime { get; set; }
    public bool manualRefresh { get; set; }
    public int remainingGold { get; set; }

    public MR.WorldRaidBoss[] list { get; set; }

    public PKT_MR_SC_WORLD_RAID_LIST() : base((ushort)MR_PROTOCOL.WORLD_RAID_LIST) { }
    protected override ushort BodySize
    { get { return 0; } }

    protected override void SerializeBody(BinaryWriter bw) { throw new System.NotSupportedException(); }
    /// <summary>
    /// The fixed prefix is 23 bytes (sid 4, result 1, six Int16 values 12, flag 1, gold 4, count
    /// 1), and it is followed by the count of WorldRaidBoss entries, each read with FromStream.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        result = (MR.WorldRaidListResult)br.ReadByte();

        // nextAutoRefreshTime is always a new six-element array, the same layout as endTime in the
        // first-purchase packet.
        nextAutoRefreshTime = new short[ 6 ];
        for ( int i = 0; i < 6; ++i )
        {
            nextAutoRefreshTime[ i ] = br.ReadInt16();
        }
        

        manualRefresh = br.ReadBoolean();
        remainingGold = br.ReadInt32();

        byte num = br.ReadByte();
        list = new MR.WorldRaidBoss[ (int)num ];

        for(int i = 0; i < num; i++)
        {
            list[ i ] = new MR.WorldRaidBoss();
            list[ i ].FromStream(br);
        }
    }
}

/// <summary>
/// Raid info request of 16 bytes: sid, userKey and the Int32 bossUID.
/// </summary>
public class PKT_MR_CS_WORLD_RAID_INFO : MRProtocol_CS
{
    public int bossUID { get; set; }

    public PKT_MR_CS_WORLD_RAID_INFO() : base((ushort)MR_PROTOCOL.WORLD_RAID_INFO) { }
    protected override ushort BodySize
    { get { return 16; } }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);

        bw.Write(bossUID);
    }

    protected override void DerializeBody(BinaryReader br)
    { throw new System.NotSupportedException(); }
}

public class PKT_MR_SC_WORLD_RAID_INFO : MRProtocol
{
    public MR.WorldRaidInfoResult result { get; set; }
    public int bossUID { get; set; }
    public int bossCurrentHP { get; set; }
    public Int16 bossPlaySeconds { get; set; }

    public MR.WorldRaidReward[] worldRaidRewardList { get; set; }
    public MR.WorldRaidBattleRecord[] battleRecordList { get; set; }

    public PKT_MR_SC_WORLD_RAID_INFO() : base((ushort)MR_PROTOCOL.WORLD_RAID_INFO) { }
    protected override ushort BodySize
    { get { return 0; } }

    protected override void SerializeBody(BinaryWriter bw) { throw new System.NotSupportedException(); }
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        result = (MR.WorldRaidInfoResult)br.ReadByte();        
        bossUID = br.ReadInt32();
        bossCurrentHP = br.ReadInt32();
        bossPlaySeconds = br.ReadInt16();

        // Both counts are read before either list, so the byte stream carries both counts first,
        // then all the rewards, then all the battle records. Reading a list between the two counts
        // would misalign everything after it.
        byte rewardListNum = br.ReadByte();
        byte battleRecordListNum = br.ReadByte();

        worldRaidRewardList = new MR.WorldRaidReward[ (int)rewardListNum ];
        for(int i = 0; i < rewardListNum; i++ )
        {
            worldRaidRewardList[i] = new MR.WorldRaidReward();
            worldRaidRewardList[ i ].FromStream(br);
        }

        battleRecordList = new MR.WorldRaidBattleRecord[ (int)battleRecordListNum ];
        for(int i = 0; i < battleRecordListNum; i++)
        {
            battleRecordList[ i ] = new MR.WorldRaidBattleRecord();
            battleRecordList[ i ].FromStream(br);
        }
    }
}

/// <summary>
/// Battle start request of 22 bytes: sid 4, userKey 8, bossUID 4 and three Int16 costs (6).
/// </summary>
public class PKT_MR_CS_WORLD_RAID_BATTLE_START : MRProtocol_CS
{
    public int bossUID { get; set; }
    /// <summary>
    /// This public field and the startingItemCost property share one array. SerializeBody writes
    /// every element, so the array must stay at three entries for the written body to match the 22
    /// bytes in BodySize.
    /// </summary>
    public Int16[] m_startingItemCost = new Int16[3];
    public PKT_MR_CS_WORLD_RAID_BATTLE_START() : base((ushort)MR_PROTOCOL.WORLD_RAID_BATTLE_START)
    {
        // Sets each element to zero, which a freshly allocated Int16 array already holds.
        for(int i = 0; i < m_startingItemCost.Length; i++)
        {
            m_startingItemCost[ i ] = 0;
        }
    }

    protected override ushort BodySize
    { get { return 22; } }

    public Int16[] startingItemCost
    {
        get
        {
            return m_startingItemCost;
        }
        set
        {
            m_startingItemCost = value;
        }
    }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);

        bw.Write(bossUID);

        // Writes 2 bytes per element in array order, so replacing the array through the setter
        // changes both the number and the order of the bytes written.
        foreach(Int16 item in m_startingItemCost)
        {
            bw.Write(item);
        }
    }

    protected override void DerializeBody(BinaryReader br)
    { throw new System.NotSupportedException(); }
}

/// <summary>
/// Battle start reply of 23 bytes: sid, result byte, bossUID, HP, social point (Int16), gold
/// (Int32), then remaining RP and its seconds, both Int16.
/// </summary>
public class PKT_MR_SC_WORLD_RAID_BATTLE_START : MRProtocol
{
    public MR.WorldRaidBattleStartResult result { get; set; }
    public int bossUID { get; set; }
    public int bossCurrentHP { get; set; }
    public Int16 currentSocialPoint { get; set; }
    public int remainingGold { get; set; }
    public Int16 remainingRP { get; set; }
    public Int16 remainingRPSeconds { get; set; }
        
    public PKT_MR_SC_WORLD_RAID_BATTLE_START() : base((ushort)MR_PROTOCOL.WORLD_RAID_BATTLE_START) { }
    protected override ushort BodySize
    { get { return 0; } }

    protected override void SerializeBody(BinaryWriter bw) { throw new System.NotSupportedException(); }
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        result = (MR.WorldRaidBattleStartResult)br.ReadByte();        
        bossUID = br.ReadInt32();
        bossCurrentHP = br.ReadInt32();
        currentSocialPoint = br.ReadInt16();
        remainingGold = br.ReadInt32();
        remainingRP = br.ReadInt16();
        remainingRPSeconds = br.ReadInt16();
    }
}

/// <summary>
/// Battle update request of 20 bytes: sid, userKey, bossUID and damage, the last two both Int32.
/// </summary>
public class PKT_MR_CS_WORLD_RAID_BATTLE_UPDATE : MRProtocol_CS
{
    public int bossUID { get; set; }
    public int damage { get; set; }

    public PKT_MR_CS_WORLD_RAID_BATTLE_UPDATE() : base((ushort)MR_PROTOCOL.WORLD_RAID_BATTLE_UPDATE) { }
    protected override ushort BodySize
    { get { return 20; } }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);

        bw.Write(bossUID);
        bw.Write(damage);
    }

    protected override void DerializeBody(BinaryReader br)
    { throw new System.NotSupportedException(); }    
}

/// <summary>
/// Update reply: a boss state byte, the current HP, then a count byte and that many battle records
/// read by FromStream.
/// </summary>
public class PKT_MR_SC_WORLD_RAID_BATTLE_UPDATE : MRProtocol
{
    public WorldRaidBossState bossState { get; set; }
    public int bossCurrentHP { get; set; }
    public WorldRaidBattleRecord[] battleRecordList { get; set; }

    public PKT_MR_SC_WORLD_RAID_BATTLE_UPDATE() : base((ushort)MR_PROTOCOL.WORLD_RAID_BATTLE_UPDATE) { }
    protected override ushort BodySize
    { get { return 0; } }

    protected override void SerializeBody(BinaryWriter bw) { throw new System.NotSupportedException(); }
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        bossState = (WorldRaidBossState)br.ReadByte();
        bossCurrentHP = br.ReadInt32();

        byte battleRecordListNum = br.ReadByte();
        battleRecordList = new MR.WorldRaidBattleRecord[ (int)battleRecordListNum ];
        for(int i = 0; i < battleRecordListNum; i++)
        {
            battleRecordList[ i ] = new MR.WorldRaidBattleRecord();
            battleRecordList[ i ].FromStream(br);
        }
    }
}

/// <summary>
/// The end request has the same 20-byte layout as the update request; only the protocol id passed
/// to the base differs.
/// </summary>
public class PKT_MR_CS_WORLD_RAID_BATTLE_END : MRProtocol_CS
{
    public int bossUID { get; set; }
    public int damage { get; set; }

    public PKT_MR_CS_WORLD_RAID_BATTLE_END() : base((ushort)MR_PROTOCOL.WORLD_RAID_BATTLE_END) { }
    protected override ushort BodySize
    { get { return 20; } }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);

        bw.Write(bossUID);
        bw.Write(damage);
    }

    protected override void DerializeBody(BinaryReader br)
    { throw new System.NotSupportedException(); }
}

/// <summary>
/// End reply of 13 bytes: boss state byte, current HP and the Int32 thisTurnTotalDamage.
/// </summary>
public class PKT_MR_SC_WORLD_RAID_BATTLE_END : MRProtocol
{
    public WorldRaidBossState bossState { get; set; }
    public int bossCurrentHP { get; set; }
    public int thisTurnTotalDamage { get; set; }

    public PKT_MR_SC_WORLD_RAID_BATTLE_END() : base((ushort)MR_PROTOCOL.WORLD_RAID_BATTLE_END) { }
    protected override ushort BodySize
    { get { return 0; } }

    protected override void SerializeBody(BinaryWriter bw) { throw new System.NotSupportedException(); }
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        bossState = (WorldRaidBossState)br.ReadByte();
        bossCurrentHP = br.ReadInt32();
        thisTurnTotalDamage = br.ReadInt32();
    }
}

#endregion

#region 변환

/// <summary>
/// Conversion request of 28 bytes: sid 4, userKey 8, itemType 1, itemUID 8, itemID 2, buyType 1 and
/// buyPrice 4.
/// </summary>
public class PKT_MR_CS_CONVERSION : MRProtocol_CS
{
    public ItemType itemType { get; set; }
    public long itemUID { get; set; }
    public Int16 itemID { get; set; }
    public MR.BuyType buyType { get; set; }
    public int buyPrice { get; set; }

    public PKT_MR_CS_CONVERSION() : base((ushort)MR_PROTOCOL.CONVERSION) { }

    protected override ushort BodySize
    { get { return ( ushort )( 4 + 8 + 1 + 8 + 2 + 1 + 4 ); } }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
        // Both enums go on the wire as one byte each. The cast keeps only the low 8 bits, and that
        // matches the single byte counted for each in BodySize.
        bw.Write((byte) itemType);
        bw.Write(itemUID);
        bw.Write(itemID);
        bw.Write((byte) buyType);
        bw.Write(buyPrice);
    }

    protected override void DerializeBody(BinaryReader br)
    { throw new System.NotSupportedException(); }
}

/// <summary>
/// Conversion reply of 28 bytes, which carries both the old and the new item UID so the caller can
/// swap one for the other.
/// </summary>
public class PKT_MR_SC_CONVERSION : MRProtocol
{
    public ItemType itemType { get; set; }
    public long oldItemUID { get; set; }
    public long newItemUID { get; set; }
    public Int16 newItemID { get; set; }
    public MR.BuyType buyType { get; set; }
    public int remainingValue { get; set; }

    public PKT_MR_SC_CONVERSION() : base((ushort)MR_PROTOCOL.CONVERSION) { }
    protected override ushort BodySize
    { get { return 0; } }

    protected override void SerializeBody(BinaryWriter bw) { throw new System.NotSupportedException(); }
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        itemType = (ItemType)br.ReadByte();
        oldItemUID = br.ReadInt64();
        newItemUID = br.ReadInt64();
        newItemID = br.ReadInt16();
        buyType = (MR.BuyType)br.ReadByte();
        remainingValue = br.ReadInt32();
    }
}

/// <summary>
/// List request with only sid and userKey, hence the literal 12.
/// </summary>
public class PKT_MR_CS_CONVERSION_LIST : MRProtocol_CS
{
    public PKT_MR_CS_CONVERSION_LIST() : base((ushort)MR_PROTOCOL.CONVERSION_LIST) { }

    protected override ushort BodySize
    { get { return 12; } }

    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write( sid );
        bw.Write( userKey );
    }

    protected override void DerializeBody(BinaryReader br)
    { throw new System.NotSupportedException(); }
}

public class PKT_MR_SC_CONVERSION_LIST : MRProtocol
{
    public MR.Conversion[] conversionList { get; set; }

    public PKT_MR_SC_CONVERSION_LIST() : base((ushort)MR_PROTOCOL.CONVERSION_LIST) { }
    protected override ushort BodySize
    { get { return 0; } }

    protected override void SerializeBody(BinaryWriter bw) { throw new System.NotSupportedException(); }
    /// <summary>
    /// Reads a count byte, then that many Conversion entries, each consuming its own bytes through
    /// FromStream. A count of 0 leaves an empty array.
    /// </summary>
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        byte conversionListCount = br.ReadByte();
        conversionList = new Conversion[ (int)conversionListCount ];
        for( int i = 0; i < conversionListCount; ++i )
        {
            conversionList[ i ] = new Conversion();
            conversionList[ i ].FromStream( br );
        }

    }
}

#endregion

#region 페이스북 초대 보상 기록요청

/// <summary>
/// Reward-info request with only sid and userKey (12 bytes).
/// </summary>
public class PKT_MR_CS_FACEBOOK_FRIEND_REWARD_INFO : MRProtocol_CS
{
    public PKT_MR_CS_FACEBOOK_FRIEND_REWARD_INFO() : base( (ushort)MR_PROTOCOL.FACEBOOK_FRIEND_REWARD_INFO ) { }
    protected override ushort BodySize => ( ushort )( 12 );
    protected override void SerializeBody( BinaryWriter bw )
    {
        bw.Write( sid );
        bw.Write( userKey );
    }

    protected override void DerializeBody( BinaryReader br ) { throw new System.NotSupportedException(); }
}

public class PKT_MR_SC_FACEBOOK_FRIEND_REWARD_INFO : MRProtocol
{
    public MR.FacebookInvitationReward[] invitationRewards { get; set; }

    public PKT_MR_SC_FACEBOOK_FRIEND_REWARD_INFO() : base( (ushort)MR_PROTOCOL.FACEBOOK_FRIEND_REWARD_INFO ) { }
    protected override ushort BodySize => 0;
    protected override void SerializeBody( BinaryWriter bw ) { throw new System.NotSupportedException(); }
    /// <summary>
    /// Reads a count byte followed by that many FacebookInvitationReward entries, each parsed in
    /// place from the reader.
    /// </summary>
    protected override void DerializeBody( BinaryReader br )
    {
        sid = br.ReadUInt32();

        byte rewardNum = br.ReadByte();
        invitationRewards = new MR.FacebookInvitationReward[ (int)rewardNum ];
        for( int i = 0; i < rewardNum; ++i )
        {
            invitationRewards[ i ] = new MR.FacebookInvitationReward();
            invitationRewards[ i ].FromStream( br );
        }
    }
}

#endregion

#region 초대한 페이스북 친구 fid 목록 요청

/// <summary>
/// Id-list request with only sid and userKey (12 bytes).
/// </summary>
public class PKT_MR_CS_FACEBOOK_FRIEND_INVITED_FBID_LIST : MRProtocol_CS
{
    public PKT_MR_CS_FACEBOOK_FRIEND_INVITED_FBID_LIST() : base( (ushort)MR_PROTOCOL.FACEBOOK_FRIEND_INVITED_FBID_LIST ) { }
    protected override ushort BodySize => ( ushort )( 12 );
    protected override void SerializeBody( BinaryWriter bw )
    {
        bw.Write( sid );
        bw.Write( userKey );
    }

    protected override void DerializeBody( BinaryReader br ) { throw new System.NotSupportedException(); }
}

public class PKT_MR_SC_FACEBOOK_FRIEND_INVITED_FBID_LIST : MRProtocol
{    
    public System.Collections.Generic.List<byte[]> fbIDList { get; set; }

    public PKT_MR_SC_FACEBOOK_FRIEND_INVITED_FBID_LIST() : base( (ushort)MR_PROTOCOL.FACEBOOK_FRIEND_INVITED_FBID_LIST ) { }
    protected override ushort BodySize => 0;
    protected override void SerializeBody( BinaryWriter bw ) { throw new System.NotSupportedException(); }
    /// <summary>
    /// Each entry is kept as a raw 17-byte array with no decoding. If the stream ends early,
    /// BinaryReader.ReadBytes returns a shorter array rather than throwing.
    /// </summary>
    protected override void DerializeBody( BinaryReader br ) {
        sid = br.ReadUInt32();
        byte num = br.ReadByte();
        fbIDList = new System.Collections.Generic.List<byte[]>();
        for (int i = 0; i < num; i++)
        {
            byte[] bytes = br.ReadBytes(17);

            fbIDList.Add(bytes);
        }
    }
}

#endregion


#region 페이스북 친구 초대

/// <summary>
/// Invite request of 29 bytes: sid and userKey (12), then 17 bytes built from the hexadecimal
/// string.
/// </summary>
public class PKT_MR_CS_FACEBOOK_FRIEND_INVITE : MRProtocol_CS
{
    public string facebookTokenMD5 { get; set; }

    public PKT_MR_CS_FACEBOOK_FRIEND_INVITE() : base((ushort)MR_PROTOCOL.FACEBOOK_FRIEND_INVITE) { }
    protected override ushort BodySize => ( ushort )( 12 + 17 );
    protected override void SerializeBody( BinaryWriter bw )
    {
        bw.Write( sid );
        bw.Write( userKey );

        // Each pair of characters is parsed as one base-16 byte into the first 16 bytes; byte 17
        // always stays zero. For example, "0a1b" fills bytes 0 and 1 with 10 and 27 and leaves the
        // rest zero.
        byte[] buffer = new byte[ 16 + 1 ];
        for(int i=0; i< 16; ++i )
        {
            // The loop stops early on a null string or when fewer than two characters remain. An
            // 11-character string fills 5 bytes and ignores the last character, and the unfilled
            // bytes stay zero.
            if(facebookTokenMD5 == null || facebookTokenMD5.Length < i*2+2)
            {
                break;
            }
                
            string inTxt = facebookTokenMD5.Substring( i * 2, 2 );

            // A non-hex character makes Convert.ToByte throw FormatException partway through
            // serialization.
            buffer[ i ] = System.Convert.ToByte( inTxt, 16 );
        }
        
        bw.Write( buffer );
    }

    protected override void DerializeBody( BinaryReader br ) { throw new System.NotSupportedException(); }
}

/// <summary>
/// Invite reply: success is read as a raw byte, not a bool, followed by the postCount byte.
/// </summary>
public class PKT_MR_SC_FACEBOOK_FRIEND_INVITE : MRProtocol
{
    public byte success { get; set; }
    

    public byte postCount { get; set; }
        
    public PKT_MR_SC_FACEBOOK_FRIEND_INVITE() : base((ushort)MR_PROTOCOL.FACEBOOK_FRIEND_INVITE) { }
    protected override ushort BodySize
    { get { return 0; } }

    protected override void SerializeBody( BinaryWriter bw ) { throw new System.NotSupportedException(); }
    protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        success = br.ReadByte();
        postCount = br.ReadByte();
    }
}

#endregion

/// <summary>
/// Guild settings request with only sid and userKey (12 bytes).
/// </summary>
public class PKT_MR_CS_GUILD_CONTENTS_INFO : MRProtocol_CS
{
    public PKT_MR_CS_GUILD_CONTENTS_INFO() : base((ushort)MR_PROTOCOL.GUILD_CONTENTS_INFO) { }
    protected override ushort BodySize => (ushort) (12);
    protected override void SerializeBody(BinaryWriter bw)
    {
        bw.Write(sid);
        bw.Write(userKey);
    }
    

    protected override void DerializeBody(BinaryReader br) { throw new System.NotSupportedException(); }
}

public class PKT_MR_SC_GUILD_CONTENTS_INFO : MRProtocol
{
    public ItemType creationCostType { get; set; }
    public int creationCost { get; set; }
    public byte maxMemberCount { get; set; }
    public byte maxJoinRequestCount { get; set; }
    public byte maxDonationCountPerDay { get; set; }
    public System.Collections.Generic.List<int> donationList { get; set; }
    public PKT_MR_SC_GUILD_CONTENTS_INFO() : base((ushort)MR_PROTOCOL.GUILD_CONTENTS_INFO) { }
	protected override ushort BodySize => 0;
	protected override void SerializeBody(BinaryWriter bw) { throw new System.NotSupportedException(); }
	/// <summary>
	/// Reads an 8-byte fixed part (cost type, cost, three byte limits), then a count byte and that
	/// many Int32 donation amounts.
	/// </summary>
	protected override void DerializeBody(BinaryReader br)
    {
        sid = br.ReadUInt32();
        creationCostType = (ItemType)br.ReadByte();
        creationCost = br.ReadInt32();
        maxMemberCount = br.ReadByte();
        maxJoinRequestCount = br.ReadByte();
        maxDonationCountPerDay = br.ReadByte();

        byte donationListCount = br.ReadByte();
        // Presizing the list's capacity to the count avoids regrowth during the loop. A count of 0
        // gives an empty list, not null.
        donationList = new System.Collections.Generic.List<int>( donationListCount );
        for(int i = 0; i < donationListCount; ++i )
        {
            int donation = br.ReadInt32();
            donationList.Add( donation );
        }
        
        
        
    }
}


/// <summary>
/// Guild list request of 14 bytes: 12 for sid and userKey plus the Int16 page number.
/// </summary>
public class PKT_MR_CS_GUILD_LIST : MRProtocol_CS
{
    public Int16 page { get; set; }

	public PKT_MR_CS_GUILD_LIST() : base((ushort)MR_PROTOCOL.GUILD_LIST)
	{
        // The page defaults to 1, so a request sent without setting page asks for page 1.
        page = 1;
	}
	protected override ushort BodySize => (ushort)( 14 );
	protected override void SerializeBody(BinaryWriter bw)
	{
		bw.Write(sid);
		bw.Write(userKey);
        bw.Write( page );
	}
	

	protected override void DerializeBody(BinaryReader br) { throw new System.NotSupportedException(); }
}


public class PKT_MR_SC_GUILD_LIST : MRProtocol
{
    public int totalPage { get; set; }
    public int curPage { get; set; }
    public MR.GuildBaseInfo[] guildList { get; set; }

	public PKT_MR_SC_GUILD_LIST() : base((ushort)MR_PROTOCOL.GUILD_LIST)
	{
		
	}
	protected override ushort BodySize => 0;
	protected override void SerializeBody(BinaryWriter bw) { throw new System.NotSupportedException(); }
	/// <summary>
	/// Reads both page numbers as Int32, then a count byte and that many GuildBaseInfo entries,
	/// each read by FromStream.
	/// </summary>
	protected override void DerializeBody(BinaryReader br)
	{
		sid = br.ReadUInt32();
        totalPage = br.ReadInt32();
        curPage = br.ReadInt32();
        byte guildListCount = br.ReadByte();
        guildList = new MR.GuildBaseInfo[ (int)guildListCount ];
        for(int i=0; i< guildListCount; ++i)
        {
            guildList[ i ] = new MR.GuildBaseInfo();
            guildList[ i ].FromStream( br );
        }
        
	}

	
}

/// <summary>
/// Guild search request of 61 bytes: 12 for sid and userKey, plus a zero-padded 49-byte name field.
/// </summary>
public class PKT_MR_CS_GUILD_SEARCH : MRProtocol_CS
{
	public string guildName { get; set; }

	public PKT_MR_CS_GUILD_SEARCH() : base((ushort)MR_PROTOCOL.GUILD_SEARCH)
	{
	}
	protected override ushort BodySize => (ushort)(12 + 49);
	protected override void SerializeBody(BinaryWriter bw)
	{
		bw.Write(sid);
		bw.Write(userKey);
        //길드이름
        byte[] buffer = new byte[48 + 1];
        byte[] guildNameEncBuffer = UnicodeEncoding.UTF8.GetBytes(guildName);
        // Unlike the other string fields, an over-long name is not truncated: more than 48 UTF-8
        // bytes throws OverflowException. By then sid and userKey have already been written to the
        // writer. A null name throws earlier, in GetBytes.
        if (guildNameEncBuffer.Length > 48)
        {
            throw new System.OverflowException();
        }
        // After the check above, the length is at most 48, so the copy takes the whole encoded
        // name and byte 49 stays zero.
        System.Buffer.BlockCopy(guildNameEncBuffer, 0, buffer, 0, guildNameEncBuffer.Length < 49 ? guildNameEncBuffer.Length : 49);

        bw.Write(buffer);
    }

    protected override void DerializeBody(BinaryReader br) { throw new System.NotSupportedException(); }


}
