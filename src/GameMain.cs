/*
 * Runs the title scene. After the logo prefab is shown, it opens the title frame and loads tables
 * directly when every asset ships with the build. Otherwise it runs a patch coroutine that fetches
 * the market and server config, then either updates the app or downloads asset categories before
 * doing the same. The patch coroutine, kept in m_patchCoroutine, suspends with no timeout at each
 * step, and in this class only CheckConfigResult, Ok and DownloadAssetsResult resume it, so each
 * must run after its matching Suspend. FilteringWordTable holds a word list read from XML into one
 * static list shared by every caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using SharedEngine.Patch;
using SharedEngine.Input;
using SharedEngine.UI;
using Shared.Data;
using SharedEngine.Archive;

using Shared.Helper;
using SharedEngine.Command;

using SharedEngine.NativeBinder;

public class Title : SharedEngine.Game.GameMain {
    private bool m_isViewLogo;
    private CoroutineCommand m_patchCoroutine;

    protected override bool ReceiveVirtualInput(SignalCode code, SignalState state, float signalValue, float continousTime) {
        return true;
    }

    protected override void OnPostAwake() {
        GlobalData.GameStateMode = GameStateMode.Title;
        TouchScreen.IsMultiTouch = false;
    }

    protected override void OnPostStart() {
		// LocalString arrays are indexed by the Locale value cast to int, so each array needs an
		// entry for every Locale value.
		ArchiveLoader.LoadMessage = LocalString.FileLoading[(int)CommonNativeBinder.Instance.Locale];
		ArchiveLoader.DownloadMessage = LocalString.FileDownloading[(int)CommonNativeBinder.Instance.Locale];
		ArchiveLoader.CompleteMessage = LocalString.Complete[(int)CommonNativeBinder.Instance.Locale];

        SingleTon<CoroutineManager>.Instance.Register(StartLogo());
    }

	/// <summary>
	/// Acts only when the app returns to the foreground (isPause false), a config is loaded, the
	/// build is older than the latest APK and no patch coroutine is held. DownloadApkResult clears
	/// that field, so coming back after an APK download retries the install from the saved path.
	/// </summary>
	public void OnApplicationPause(bool isPause) {
        MarketConfig marketConfig = SingleTon<Patch>.Instance.MarketConfig;
		if(isPause == true || marketConfig == null || SharedEngine.Game.GlobalInitializer.Version >= marketConfig.latestApkVersion || m_patchCoroutine != null) {
			return;
        } else {
			if(string.IsNullOrEmpty(SingleTon<Patch>.Instance.SavedApkPath) == false) {
				SingleTon<AndroidOS>.Instance.InstallApk(SingleTon<Patch>.Instance.SavedApkPath);
            } else if(SingleTon<Patch>.Instance.MarketConfig.isFromMarket) {
                OpenMessageBox(marketConfig.marketMessage, delegate(UIElement okBtn, DataBinder dataBinder) { Application.OpenURL(SingleTon<Patch>.Instance.MarketConfig.marketUrl); });
            }
        }
	}

    IEnumerator<CoroutinePhase> StartLogo() {        
        m_isViewLogo = true;
        UIManager.Instance.SetBGColor(Color.black);

        // Setting parent keeps the world position and changes local values, so the local position
        // is read before reparenting and restored afterwards with unit scale.
        Object obj = Resources.Load("Global/title");
        GameObject ret = Instantiate(obj) as GameObject;
        
        Vector3 pos = ret.transform.localPosition;
        ret.transform.parent = m_scaledGUINode.transform;
        ret.transform.localScale = Vector3.one;       
        ret.transform.localPosition = pos;            

        if(SharedEngine.Game.GlobalInitializer.IsAllAssetIncluded == true) {
            UIManager.Instance.Open("TitleFrame");
            MRTable.Load();
        } else {
            // Kept in m_patchCoroutine so the config, OK and asset callbacks can resume this
            // sequence.
            m_patchCoroutine = SingleTon<CoroutineManager>.Instance.Register(StartPatch());
        }
        yield break;
    }

    IEnumerator<CoroutinePhase> StartPatch() {
        Locale locale = CommonNativeBinder.Instance.Locale;
        MarketType marketType = CommonNativeBinder.Instance.MarketType;
	    int version = SharedEngine.Game.GlobalInitializer.Version;

        ButtonCallback callback = null;
        System.Action<bool> failureCallback = null;

        SingleTon<Patch>.Instance.Initialize("PatchFrame", new MRPatchUrl(), marketType, version);
        SingleTon<Patch>.Instance.DownloadConfigXml(CheckConfigResult);
        // Waits until CheckConfigResult resumes it. On a config failure or a maintenance message
        // it is never resumed, and a quit box is shown instead.
        yield return Suspend.Do();

        MarketConfig config = SingleTon<Patch>.Instance.MarketConfig;
		// A build older than the latest APK goes to the store or downloads the APK; otherwise
		// assets are synced.
		if(version < config.latestApkVersion) {
			if(config.isFromMarket) {
                OpenMessageBox(config.marketMessage, delegate(UIElement okBtn, DataBinder dataBinder) { Application.OpenURL(SingleTon<Patch>.Instance.MarketConfig.marketUrl); });
                // Nothing in this class resumes this wait, so the sequence ends here once the
                // store link opens.
                yield return Suspend.Do();
            } else {
                string message = LocalString.DownloadApkMsg1[(int)locale];
                message = string.Format(message, SingleTon<Patch>.Instance.MarketConfig.latestApkSizeInMB);
                if(callback == null) callback = Ok;
                OpenMessageBox(message, callback);
                yield return Suspend.Do();

                if(failureCallback == null) failureCallback = DownloadApkResult;
                // DownloadApkResult installs the APK on success, and this coroutine is not resumed
                // again.
                SingleTon<Patch>.Instance.DownloadApk(failureCallback);
            }
		} else {
            SingleTon<Patch>.Instance.SyncUpdateAsset();

            List<AssetCategory> assetCategories = new List<AssetCategory>();
            // TEST also loads BGM and FX. A locale not listed here leaves the list empty when it
            // reaches LoadAsset.
            switch(CommonNativeBinder.Instance.Locale) {
                case Locale.KOR:
                case Locale.JPN:
                case Locale.CHN:
                case Locale.ENG:
                    assetCategories.Add(AssetCategory.Table);
                    assetCategories.Add(AssetCategory.UI);
                    assetCategories.Add(AssetCategory.Image);
                    break;
                case Locale.TEST:
                    assetCategories.Add(AssetCategory.Table);
                    assetCategories.Add(AssetCategory.UI);
                    assetCategories.Add(AssetCategory.Image);
                    assetCategories.Add(AssetCategory.BGM);
                    assetCategories.Add(AssetCategory.FX);
                    break;
            }
	
            if(failureCallback == null) failureCallback = DownloadAssetsResult;
            SingleTon<Patch>.Instance.LoadAsset(assetCategories, failureCallback);
            yield return Suspend.Do();

		    UIManager.Instance.Open("TitleFrame");
            MRTable.Load();
        }
    }

    void OpenMessageBox(string message, ButtonCallback callback) {
        // The dynamic box has its Message text replaced after opening, so any string can be shown.
        UIRoot msgUI = UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_Dynamic", 0, 0, 21, callback);
		msgUI.FindChild<UnityTextBox>("Message").Text = message;
	}
	
	void CheckConfigResult(bool result) {
		if(result == false) {
            OpenMessageBox(LocalString.NetworkError[(int)CommonNativeBinder.Instance.Locale], MRUtil.QuitGame);
            return;
        }

        ServerConfig serverConfig = SingleTon<Patch>.Instance.ServerConfig;
		// A maintenance message stops the game unless the patch reports a development setup.
		if(string.IsNullOrEmpty(serverConfig.maintenanceMessage) == false && SingleTon<Patch>.Instance.IsDevelopment == false) {
            OpenMessageBox(serverConfig.maintenanceMessage, MRUtil.QuitGame);
			return;
        }

		// In the editor the server addresses are left unchanged, while the keep-alive flag is
		// applied everywhere.
		if(Application.isEditor == false) {
			MRNetwork.GameServer.SetServerInfo(serverConfig.gameServerIP, (ushort)serverConfig.gameServerPort);
			MRNetwork.ChatServer.SetServerInfo(serverConfig.chatServerIP, (ushort)serverConfig.chatServerPort);
        }
		MRNetwork.GameServer.IsKeepAlive = serverConfig.isKeepAlive;

		if(SingleTon<Patch>.Instance.IsFileLog) SharedEngine.Game.GlobalInitializer.AddFileLog();

        m_patchCoroutine.Resume();
	}

    void Ok(UIElement okBtn, DataBinder dataBinder) {
        m_patchCoroutine.Resume();
    }

	void DownloadApkResult(bool result) {
		if(result == false) {
            OpenMessageBox(LocalString.NetworkError[(int)CommonNativeBinder.Instance.Locale], MRUtil.QuitGame);
            return;
		}
		m_patchCoroutine = null;
		SingleTon<AndroidOS>.Instance.InstallApk(SingleTon<Patch>.Instance.SavedApkPath);
	}

	void DownloadAssetsResult(bool loadResult) {		
		if(loadResult == false) {
            OpenMessageBox(LocalString.NetworkError[(int)CommonNativeBinder.Instance.Locale], MRUtil.QuitGame);
            return;
		}
        m_patchCoroutine.Resume();
	}
}

[XmlRoot("FilteringWordTable")]
public class FilteringWordTable {
	
	[XmlArray("FilteringWords")]
	[XmlArrayItem("FilteringWord")]
	
	public string[] Datas
	{
		// Deserialization goes through this setter, which replaces the static list, so loading any
		// instance changes the words seen by every caller. The getter returns a fresh array.
		get { return s_filteringWords.ToArray(); }
		set { s_filteringWords = new List<string>(value); }
	}
	
	/// <summary>
	/// Matches a whole entry only: with "abc" listed, IsContains("abc x") is false.
	/// </summary>
	public static bool IsContains(string contains) {
		return s_filteringWords.Contains(contains);
	}
	public static string Filtering(string msg)
	{
		// Each word has every occurrence replaced by the heart markup. Words are applied in list
		// order, each working on the text left by the earlier ones.
		foreach(string filte in s_filteringWords) 
		{
			msg = msg.Replace(filte, "#ff0000#♥#ffffff#");
			// Stops early once the text has shrunk to a single character.
			if( 1 == msg.Length ) break;
		}
		msg.LastIndexOf("#");

		return msg;
	}
	
	private static List<string> s_filteringWords = new List<string>();
}
