/*
 * Game-wide settings are loaded from XML by XmlSerializer and then read through static getters.
 * Every serialized instance property reads and writes static fields, so deserializing any instance
 * replaces the values that all static getters return, and the instance itself holds no state.
 * Numeric settings sit in CryptoInt and CryptoFloat wrappers and are reached through their Data
 * property. IsAllowChapter maps a chapter number to an AllowContents value and passes it to
 * IsAllow, which checks the login mode and then the guest content list loaded through Datas.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using Shared;
using Shared.Data;

/// <summary>
/// リバースで使われている値
/// </summary>
[XmlRoot("MRSettingTable")]
public class MRSettingTable
{
    #region 静的メンバ変数

    #region 一時保管用
    /// <summary>
    /// Stays null until the GoogleLeaderBoardID element is deserialized, so GoogleLeaderBoardID
    /// returns null before loading.
    /// </summary>
    static string s_googleLeaderBoardID;
    /// <summary>
    /// Holds the deserialized array itself, and GoogleAchievements returns that same array, so
    /// changes made by a caller show up here.
    /// </summary>
    static string[] s_googleAchievements;
    #endregion
    #endregion

    #region 静的プロパティ
    /// <summary>
    /// These static getters read the fields written by the XML setters below, so they return the
    /// initial 0 or 0f until a table has been deserialized.
    /// </summary>
    public static int ReviewStage   { get { return s_reviewStage.Data; } }
    public static float RaidTime    { get { return s_raidTime.Data; } }
    public static float WorldBossTime { get { return s_worldBossTime.Data; } }

    public static string[] GoogleAchievements { get { return s_googleAchievements; } }
    public static string GoogleLeaderBoardID { get { return s_googleLeaderBoardID; } }

    public static float RaidSyncTime { get { return s_raidSyncTime.Data; } }
    public static float TagCoolTime { get { return s_tagCoolTime.Data; } }

    //初期EP
    public static int InitEP { get { return s_initEP.Data; } }

    //初期BP
    public static int InitBP { get { return s_initBP.Data; } }

    //初期RP
    public static int InitRP { get { return s_initRP.Data; } }

    //最大支援ポイント
    public static int MaxSocialPoint { get { return s_maxSocialPoint.Data; } }

    //ギルド作成費
    public static int GuildCreateExpense { get { return s_guildCreateExpense.Data; } }

    //ギルド最大メンバー数
    public static int GuildMaxMemberCount { get { return s_guildMaxMemberCount.Data; } }

    //ギルド最大レベル
    public static int GuildMaxLevel { get { return s_guildMaxLevel.Data; } }

    //ギルド最大支援カード数
    public static int GuildDefenseMaxCount { get { return s_guildDefenseMaxCount.Data; } }

    /// <summary>
    /// Returns string.Empty until the LobbyDefaultEffect attribute is read, because that is the
    /// field's starting value.
    /// </summary>
    public static string LobbyDefaultFX { get { return s_lobbyDefaultEffect; } }
    #endregion

    #region 静的関数

    /// <summary>
    /// Shared by all instances and replaced as a whole by the Datas setter. It starts empty, so
    /// before loading every guest query falls through to Join.
    /// </summary>
    static List<GuestContentsProperty> s_allowProperties = new List<GuestContentsProperty>();

    public static GuestLeadMode IsAllow(AllowContents contents)
    {
        // Any login mode other than Guest gets Allow without looking at the list.
        if( LoginMode.Guest != LocalSaveData.Instance.loginMode ) { return GuestLeadMode.Allow; }

        // Find returns the first matching entry, so if one AllowContents value appears twice, the
        // later entries are ignored.
        GuestContentsProperty property = s_allowProperties.Find((GuestContentsProperty rhs) => (rhs.allowContents == contents));
        // Contents with no entry in the list default to Join for guests.
        if(property == null) { return GuestLeadMode.Join; }
        return property.leadMode;
    }

    public static GuestLeadMode IsAllowChapter(int chapterID)
    {
        AllowContents contents = GetAllowContentsByChapterID(chapterID);
        // The Invalid check runs before IsAllow looks at the login mode. For example, chapter 8
        // maps to Invalid and returns Join even for a non-guest login.
        if(AllowContents.Invalid == contents) { return GuestLeadMode.Join; }
        return IsAllow(contents);
    }

    static AllowContents GetAllowContentsByChapterID(int chapterID)
    {
        // Only chapters 1 to 7 and 100 have a mapping; values such as 0, 8 or 99 reach the default
        // case.
        switch(chapterID)
        {
        case 1: return AllowContents.Chapter1;
        case 2: return AllowContents.Chapter2;
        case 3: return AllowContents.Chapter3;
        case 4: return AllowContents.Chapter4;
        case 5: return AllowContents.Chapter5;
        case 6: return AllowContents.Chapter6;
        case 7: return AllowContents.Chapter7;
        case 100: return AllowContents.Chapter100;
        default:
            break;
        }
        return AllowContents.Invalid;
    }
    #endregion

    #region XMLシリアライズ項目
    [XmlArray("GuestContents"),XmlArrayItem("GuestContent")]
    public GuestContentsProperty[] Datas
    {
        // ToArray builds a new array, so editing the returned array leaves the stored list
        // unchanged, while serialization still writes the current entries.
        get{ return s_allowProperties.ToArray(); }
        // Copies the incoming array into a new list. A null value makes the List constructor throw
        // ArgumentNullException.
        set{ s_allowProperties = new List<GuestContentsProperty>( value ); }
    }


    // レビュー時に利用している段階
    [XmlAttribute("ReviewStage")]
    public int ReviewStageInternal { get { return s_reviewStage.Data; } set { s_reviewStage.Data = value; } }

    //レイド有効時間
    [XmlAttribute("RaidTime")]
    public float RaidTimeInternal { get { return s_raidTime.Data; } set { s_raidTime.Data = value; } }

    //ワールドボスの判定時間
    [XmlAttribute("WorldBossTime")]
    public float WorldBossTimeInternal { get { return s_worldBossTime.Data; } set { s_worldBossTime.Data = value; } }

    //レイドボスにダメージを通信する間隔（秒） 1度終了した際に回避するため最大値より少しマージンを持たせた値を設定すること
    [XmlAttribute("RaidSyncTime")]
    public float RaidSyncTimeInternal { get { return s_raidSyncTime.Data; } set { s_raidSyncTime.Data = value; } }

    //タグ選択のクールタイム
    [XmlAttribute("TagCoolTime")]
    public float TagCoolTimeInternal { get { return s_tagCoolTime.Data; } set { s_tagCoolTime.Data = value; } }

    //初期EP
    [XmlAttribute("InitEP")]
    public int InitEPInternal { get { return s_initEP.Data; } set { s_initEP.Data = value; } }

    //初期BP
    [XmlAttribute("InitBP")]
    public int InitBPInternal { get { return s_initBP.Data; } set { s_initBP.Data = value; } }

    //初期RP
    [XmlAttribute("InitRP")]
    public int InitRPInternal { get { return s_initRP.Data; } set { s_initRP.Data = value; } }

    //最大支援ポイント
    [XmlAttribute("MaxSocialPoint")]
    public int MaxSocialPointInternal { get { return s_maxSocialPoint.Data; } set { s_maxSocialPoint.Data = value; } }

    //ギルド作成費
    [XmlAttribute("GuildCreateExpense")]
    public int GuildCreateExpenseInternal { get { return s_guildCreateExpense.Data; } set { s_guildCreateExpense.Data = value; } }

    //ギルド最大メンバー数
    [XmlAttribute("GuildMaxMemberCount")]
    public int GuildMaxMemberCountInternal { get { return s_guildMaxMemberCount.Data; } set { s_guildMaxMemberCount.Data = value; } }

    //ギルド最大レベル
    [XmlAttribute("GuildMaxLevel")]
    public int GuildMaxLevelInternal { get { return s_guildMaxLevel.Data; } set { s_guildMaxLevel.Data = value; } }

    //ギルド最大支援カード数
    [XmlAttribute("GuildDefenseMaxCount")]
    public int GuildDefenseMaxCountInternal { get { return s_guildDefenseMaxCount.Data; } set { s_guildDefenseMaxCount.Data = value; } }

    //ロビーのデフォルトエフェクト
    [XmlAttribute("LobbyDefaultEffect")]
    public string LobbyDefaultFXInternal { get { return s_lobbyDefaultEffect; } set { s_lobbyDefaultEffect = value; } }

    /// <summary>
    /// These static fields back both the static getters and the serialized instance properties.
    /// Their initial values apply until XML attributes overwrite them.
    /// </summary>
    private static CryptoInt s_reviewStage = new CryptoInt(0);
    private static CryptoFloat s_raidTime = new CryptoFloat(0.0f);
    private static CryptoFloat s_worldBossTime = new CryptoFloat(0.0f);
    private static CryptoFloat s_raidSyncTime = new CryptoFloat(0f);
    private static CryptoFloat s_tagCoolTime = new CryptoFloat(0.0f); //タグ選択のクールタイム
    private static CryptoInt s_initEP = new CryptoInt(0); //初期EP
    private static CryptoInt s_initBP = new CryptoInt(0); //初期BP
    private static CryptoInt s_initRP = new CryptoInt(0); //初期RP
    private static CryptoInt s_maxSocialPoint = new CryptoInt(0); //最大支援ポイント
    private static CryptoInt s_guildCreateExpense = new CryptoInt(0); //ギルド作成費
    private static CryptoInt s_guildMaxMemberCount  = new CryptoInt(0); //ギルド最大メンバー数
    private static CryptoInt s_guildMaxLevel = new CryptoInt(0); //ギルド最大レベル
	/// <summary>
	/// XmlSerializer calls setters only for attributes that are present, so a missing attribute
	/// keeps whatever value this field already holds.
	/// </summary>
	private static CryptoInt s_guildDefenseMaxCount = new CryptoInt(0); //ギルド最大支援カード数
	/// <summary>
	/// Starts as string.Empty rather than null, so LobbyDefaultFX returns an empty string before
	/// loading.
	/// </summary>
	private static string s_lobbyDefaultEffect = string.Empty; //ロビーデフォルトエフェクト

    // グーグルリーダーボードのID
    [XmlElement("GoogleLeaderBoardID")]
    public string GoogleLeaderBoardIDInternal { get { return s_googleLeaderBoardID; } set { s_googleLeaderBoardID = value; } }

    // グーグルアチーブメントのIDリスト
    [XmlArray("GoogleAchievements")]
    [XmlArrayItem("GoogleAchievement")]
    public string[] GoogleAchievementIDsInternal { get { return s_googleAchievements; } set { s_googleAchievements = value; } }

    #endregion //XMLシリアライズ項目
}
