/*
 * Keeps the per-market version list and each market's link, message and from-store flag in static
 * state. It exposes that state through instance properties, so XmlSerializer fills the statics
 * when it reads an ApkVersionTable element. After loading, callers use only the static methods.
 * GetLatestVersion, GetApkVersion and IsContainsVersion search the shared list. GetMarketUrl,
 * GetMarketMessage and IsFromStore switch on the market to pick a field. Every instance reads and
 * writes the same statics, so loading a second table replaces the list and overwrites each field
 * whose attribute it sets.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// One entry of the version list, read from the Version, ApkName, MarketType and FileSize
/// attributes of an ApkVersion element.
/// </summary>
public class ApkVersion
{
    /// <summary>
    /// Apk 버전
    /// </summary>
    [XmlAttribute("Version")]
    public int       version;

    /// <summary>
    /// Apk 이름
    /// </summary>
    [XmlAttribute("ApkName")]
    public string    apkName;

    /// <summary>
    /// Apk Market Type
    /// </summary>
    [XmlAttribute("MarketType")]
    public MarketType market;

    /// <summary>
    /// Apk FileSize
    /// </summary>
    [XmlAttribute("FileSize")]
    public int fileSize;
}


[XmlRoot("ApkVersionTable")]
public class ApkVersionTable
{
    #region Member	
    /// <summary>
    /// None of the attribute properties below has an instance field behind it. Get and set go
    /// straight to the matching static field, so each value is shared by all instances and by the
    /// static methods.
    /// </summary>
    [XmlAttribute("GooglePlayUrl")]
    public string GooglePlayUrl { 
        get { return s_googlePlayUrl; } 
        set { s_googlePlayUrl = value; }
    }
    [XmlAttribute("GooglePlayMessage")]
    public string GooglePlayMessage {
        get { return s_googlePlayMessage; }
        set { s_googlePlayMessage = value; }
    }
    [XmlAttribute("IsFromGooglePlay")]
    public bool IsFromGooglePlay {
        get { return s_isFromGooglePlay; }
        set { s_isFromGooglePlay = value; }
    }

    [XmlAttribute("TStoreUrl")]
    public string TStoreUrl {
        get { return s_tstoreUrl; }
        set { s_tstoreUrl = value; }
    }
    [XmlAttribute("TStoreMessage")]
    public string TStoreMessage {
        get { return s_tstoreMessage; }
        set { s_tstoreMessage = value; }
    }
    [XmlAttribute("IsFromTStore")]
    public bool IsFromTStore {
        get { return s_isFromTStore; }
        set { s_isFromTStore = value; }
    }

    [XmlAttribute("NaverUrl")]
    public string NaverUrl {
        get { return s_naverUrl; }
        set { s_naverUrl = value; }
    }
    [XmlAttribute("NaverMessage")]
    public string NaverMessage {
        get { return s_naverMessage; }
        set { s_naverMessage = value; }
    }
    [XmlAttribute("IsFromNaver")]
    public bool IsFromNaver {
        get { return s_isFromNaver; }
        set { s_isFromNaver = value; }
    }

    [XmlAttribute("OllehUrl")]
    public string OllehUrl {
        get { return s_ollehUrl; }
        set { s_ollehUrl = value; }
    }
    [XmlAttribute("OllehMessage")]
    public string OllehMessage {
        get { return s_ollehMessage; }
        set { s_ollehMessage = value; }
    }
    [XmlAttribute("IsFromOlleh")]
    public bool IsFromOlleh {
        get { return s_isFromOlleh; }
        set { s_isFromOlleh = value; }
    }

    [XmlAttribute("IosUrl")]
    public string IosUrl {
        get { return s_iosUrl; }
        set { s_iosUrl = value; }
    }
    [XmlAttribute("IosMessage")]
    public string IosMessage {
        get { return s_iosMessage; }
        set { s_iosMessage = value; }
    }

    /// <summary>
    /// The getter hands out a new array copy. The setter swaps in a new list built from the given
    /// array, so later changes to that array do not reach the table.
    /// </summary>
    [XmlArray("ApkVersions"), XmlArrayItem("ApkVersion")]
    public ApkVersion[] ApkVersionsInternal
    {
        get { return s_apkVersionList.ToArray(); }
        set { s_apkVersionList = new List<ApkVersion>(value); }
    }

    /// <summary>
    /// Changing the returned array leaves the shared list as it is. Entries are added only through
    /// AddApkVersion or the serialized setter.
    /// </summary>
    public static ApkVersion[] ApkVersions
    {
        get { return s_apkVersionList.ToArray(); }
    }
    #endregion

    #region static member
    static List<ApkVersion> s_apkVersionList = new List<ApkVersion>();

    public static string s_googlePlayUrl        = "";
    public static string s_googlePlayMessage    = "";
    public static bool s_isFromGooglePlay       = false;

    public static string s_tstoreUrl            = "";
    public static string s_tstoreMessage        = "";
    public static bool s_isFromTStore           = false;

    public static string s_naverUrl             = "";
    public static string s_naverMessage         = "";
    public static bool s_isFromNaver            = false;

    public static string s_ollehUrl             = "";
    public static string s_ollehMessage         = "";
    public static bool s_isFromOlleh            = false;

    public static string s_iosUrl               = "";
    public static string s_iosMessage           = "";
    public static bool s_isFromIos              = true;
    #endregion

    #region static method
    public static int Count
    {
        get { return s_apkVersionList.Count; }
    }

    public static void Clear()
    {
        s_apkVersionList.Clear();
    }

    /// <summary>
    /// Returns the last entry in list order whose market matches, not the one with the highest
    /// version number. With version 3 then version 2 added for the same market, the result is
    /// version 2. Returns null when the list is empty or nothing matches.
    /// </summary>
    public static ApkVersion GetLatestVersion( MarketType market )
    {
        if (s_apkVersionList.Count == 0)
            return null;

        return s_apkVersionList.FindLast(rhs => { return rhs.market == market; });
    }

    /// <summary>
    /// Returns the first entry that matches both market and version, or null when none does.
    /// </summary>
    public static ApkVersion GetApkVersion(MarketType market, int version )
    {
        return s_apkVersionList.Find(rhs => { return rhs.market == market && rhs.version == version; });
    }

    public static bool IsContainsVersion(MarketType market, int version)
    {
        ApkVersion query = GetApkVersion(market, version);
        if (query != null)
            return true;

        return false;
    }
    
    /// <summary>
    /// Appends without checking for an existing market and version pair, so the entry appended last
    /// becomes what GetLatestVersion returns for its market.
    /// </summary>
    public static void AddApkVersion(ApkVersion apkVersion)
    {
        s_apkVersionList.Add(apkVersion);
    }

    public static string GetMarketUrl(MarketType market)
    {
        switch (market)
        {
            case MarketType.GooglePlay: return s_googlePlayUrl;
            case MarketType.TStore: return s_tstoreUrl;
            case MarketType.Naver: return s_naverUrl;
            case MarketType.Olleh: return s_ollehUrl;
            case MarketType.iOS: return s_iosUrl;
                
            default: return "";
        }
    }

    /// <summary>
    /// Unknown markets count as not from a store. The iOS case reads s_isFromIos, which starts true
    /// and is not among the serialized attributes, so it keeps its value unless code assigns it.
    /// </summary>
    public static bool IsFromStore(MarketType market)
    {
        switch (market)
        {
            case MarketType.GooglePlay: return s_isFromGooglePlay;
            case MarketType.TStore: return s_isFromTStore;
            case MarketType.Naver: return s_isFromNaver;
            case MarketType.Olleh: return s_isFromOlleh;
            case MarketType.iOS: return s_isFromIos;

            default: return false;
        }
    }

    public static string GetMarketMessage(MarketType market)
    {
        switch (market)
        {
            case MarketType.GooglePlay: return s_googlePlayMessage;
            case MarketType.TStore: return s_tstoreMessage;
            case MarketType.Naver: return s_naverMessage;
            case MarketType.Olleh: return s_ollehMessage;
            case MarketType.iOS: return s_iosMessage;

            default: return "";
        }
    }
    #endregion
}
