using System.Collections.Generic;

using Shared;
using Shared.UnityDebug;

using UnityEngine;

using System.Xml.Serialization;

#if UNITY_EDITOR
using Debug = Shared.UnityDebug.Log;
#endif

public class MarketConfig
{
	[XmlAttribute("Market")]
	public MarketType market;

	[XmlAttribute("NoticeUrl")]
	public string noticeUrl;

	[XmlAttribute("MarketUrl")]
	public string marketUrl;

	[XmlAttribute("MarketMessage")]
	public string marketMessage;

	[XmlAttribute("IsFromMarket")]
	public bool isFromMarket;

	[XmlAttribute("LatestApkVersion")]
	public int latestApkVersion;

	[XmlAttribute("LatestApkName")]
	public string latestApkName;

	[XmlAttribute("LatestApkSize")]
	public int latestApkSize;

	[XmlIgnore]
	public float latestApkSizeInMB
	{
		get { return (float)( ( 1.0f * latestApkSize ) / (1024.0f*1024.0f) ); }		
	}
}

public class ServerConfig
{
	[XmlAttribute( "MaintenanceMessage" )]
	public string maintenanceMessage		= "";

	[XmlAttribute( "ConnectMessage" )]
	public string connectMessage			= "";

	[XmlAttribute( "ChatServerIP" )]
	public string chatServerIP				= "";

	[XmlAttribute( "ChatServerPort" )]
	public int chatServerPort;	

	[XmlAttribute( "GameServerIP" )]
	public string gameServerIP				= "";

	[XmlAttribute( "GameServerPort" )]
	public int gameServerPort;

	[XmlAttribute( "IsKeepAlive" )]
	public bool isKeepAlive;
}

[XmlRoot( "ApplicationConfig" )]
public class ApplicationConfig
{	
	[XmlAttribute("LiveLogLevel")]
	public LogLevel liveLogLevel			= LogLevel.Always;

	[XmlAttribute("DevelopmentLogLevel")]
	public LogLevel developmentLogLevel		= LogLevel.Always;

	[XmlAttribute("DevelopmentGameVersion")]
	public int developmentGameVersion;

	[XmlAttribute("IsLiveFileLog")]
	public bool isLiveFileLog;

	[XmlAttribute("IsDevelopmentFileLog")]
	public bool isDevelopmentFileLog;

	[XmlElement("ServerConfig")]
	public ServerConfig serverConfig		= new ServerConfig();

	[XmlElement("DevelopmentServerConfig")]
	public ServerConfig devServerConfig		= new ServerConfig();

	[XmlArray("MarketConfigs")]
	[XmlArrayItem("MarketConfig")]
	public MarketConfig[] MarketConfigs
	{
		get { return m_marketConfigList.ToArray(); }
		set { m_marketConfigList = new List<MarketConfig>( value ); }
	}

	public void AddMarketConfig( MarketConfig marketConfig )
	{
		m_marketConfigList.Add( marketConfig );
	}

	public MarketConfig GetMarketConfig( MarketType market )
	{
		return m_marketConfigList.Find( rhs => rhs.market == market );
	}	

	private List<MarketConfig> m_marketConfigList = new List<MarketConfig>();
}


public sealed class FBAppRequestsFilterGroup : Dictionary<string, object>
{
	public FBAppRequestsFilterGroup( string name, List<string> user_ids )
	{
		this[ "name" ] = name;
		this[ "user_ids" ] = user_ids;
	}
};


[XmlRoot( "Config" )]
public class Config
{   
	public static GraphicOption GraphicOption
	{
		get { return s_graphicOption; }
		set { s_graphicOption = value; }
	}
	
	public static Language Language
	{
		get { return s_languageOption; }
		set { s_languageOption = value; }
	}

	public static float SFXVolume
	{
		get { return s_sfxVolume; }
		set { s_sfxVolume = value; }
	}

	public static float BGMVolume
	{
		get { return s_bgmVolume; }
		set { s_bgmVolume = value; }
	}

	public static bool IsVibratorOn
	{
		get { return s_isVibrationOn; }
		set { s_isVibrationOn = value; }
	}

	public static bool IsLowMode
	{
		get { return s_isLowMode; }
		set { s_isLowMode = value; }
	}

	public static bool IsShowDamageEffect
	{
		get { return s_isDamageEffect; }
		set { s_isDamageEffect = value; }
	}	

	public static bool IsShowStatistics
	{
		get { return s_isStatistics; }
		set { s_isStatistics = value; }
	}

	public static bool IsShowChatting
	{
		get { return s_isChatting; }
		set { s_isChatting = value; }
	}
	
	public static string s_configFilename			= "Config.xml";


	private static Language s_languageOption		= Language.Korean;
	private static GraphicOption s_graphicOption	= GraphicOption.High;
	private static float s_sfxVolume				= 1.0f;
	private static float s_bgmVolume				= 1.0f;
	private static bool s_isVibrationOn				= true;

	private static bool s_isLowMode					= false;
	private static bool s_isDamageEffect			= false;
	private static bool s_isStatistics				= false;
	private static bool s_isChatting				= true;
	
	// 파일 형식 정의.
	public Config()
	{
	}	

	public Config( Language language )
	{		
		s_languageOption = language;
	}	


	#region 파일 저장 항목
	[XmlAttribute( "GraphicOption" )]
	public GraphicOption GraphicOptionInternal
	{
		get { return s_graphicOption; }
		set { s_graphicOption = value; }
	}
	
	[XmlAttribute( "Language" )]
	public Language LanguageInternal
	{
		get { return s_languageOption; }
		set { s_languageOption = value; }
	}	

	[XmlAttribute( "SFXVolume" )]
	public float SFXVolumeInternal
	{
		get { return s_sfxVolume; }
		set { s_sfxVolume = value; }
	}

	[XmlAttribute( "BGMVolume" )]
	public float BGMVolumeInternal
	{
		get { return s_bgmVolume; }
		set { s_bgmVolume = value; }
	}

	[XmlAttribute( "IsVibratorOn" )]
	public bool IsVibratorOnInternal
	{
		get { return s_isVibrationOn; }
		set { s_isVibrationOn = value; }
	}

	[XmlAttribute( "IsLowMode" )]
	public bool IsLowModeOnInternal
	{
		get { return s_isLowMode; }
		set { s_isLowMode = value; }
	}

	[XmlAttribute( "IsShowDamageEffect" )]
	public bool IsShowDamageEffectOnInternal
	{
		get { return s_isDamageEffect; }
		set { s_isDamageEffect = value; }
	}

	[XmlAttribute( "IsShowStatistics" )]
	public bool IsShowStatisticsOnInternal
	{
		get { return s_isStatistics; }
		set { s_isStatistics = value; }
	}

	[XmlAttribute( "IsShowChatting" )]
	public bool IsShowChattingOnInternal
	{
		get { return s_isChatting; }
		set { s_isChatting = value; }
	}
	#endregion 파일 저장 항목
}
