using UnityEngine;
using System.Collections.Generic;

using Shared.Data;
using Shared.Helper;
using Shared.UnityDebug;
using SharedEngine.UI;
using SharedEngine.Patch;
using SharedEngine.States;
using SharedEngine.NativeBinder;
using SharedEngine.Game;
using MR;

public class UITitle : StateEventScript
{
    /// <summary>
    /// An empty or null value means no music is started on enable.
    /// </summary>
    public string m_bgm = "";


    private UIRoot m_uiRoot;
    private Button m_weldatoLoginButton;
    private Button m_facebookLoginButton;
    private Button m_googleLoginButton;
    private Button m_guestLoginButton;
    private ImageBox m_touchScreenTextImage;
    private DynamicTextBox m_versionText;
    private bool m_isShowPrimaryBanner = false;

	/// <summary>
	/// Set by OnCompleteDownload, so any later OpenLoginUI call skips patching and goes straight to
	/// login.
	/// </summary>
	private bool m_isLoadComplete = false;

    /// <summary>
    /// Looks up the version label and fills it as "v" followed by GlobalInitializer.Version. The
    /// BGM plays, looping by its flag, only when m_bgm is set.
    /// </summary>
    public override void OnEnableUI()
    {
        m_uiRoot = GetComponent<UIRoot>();

        m_versionText = m_uiRoot.FindChild<DynamicTextBox>("Version");
        m_versionText.Text = string.Format("v{0}", GlobalInitializer.Version);

        m_touchScreenTextImage = m_uiRoot.FindChild<ImageBox>("TouchScreenTextImage");

        if(false == string.IsNullOrEmpty(m_bgm)) 
		{ 
			MusicPlayer.Instance.Play(m_bgm, true); 
		}
    }

    public override void OnDisableUI()
    {
    }

    public override void OnFocus()
    {
    }

    public override void OnLostFocus()
    {
    }

    /// <summary>
    /// When the story was already viewed, assets load directly and login follows the download.
    /// Otherwise StoryFrame opens, the load result is handed to the story, and login waits for the
    /// story's CompleteAction. In either path a failed load shows a network error whose button
    /// calls MRUtil.QuitGame.
    /// </summary>
    public void OpenLoginUI()
    {
        if (m_isLoadComplete)
        {
            OnCompleteDownload();
			return; 
         }

        //리소스 패치
        List<AssetCategory> targetCategories = new List<AssetCategory>();
        targetCategories.Add(AssetCategory.Character);
        targetCategories.Add(AssetCategory.Animation);
        targetCategories.Add(AssetCategory.Sound);
        targetCategories.Add(AssetCategory.Scriptable);
        targetCategories.Add(AssetCategory.Trigger);
        targetCategories.Add(AssetCategory.TimeTrigger);
        targetCategories.Add(AssetCategory.TargetTrigger);
        targetCategories.Add(AssetCategory.Scene);

        if (LocalSaveData.Instance.isViewStory == true)
        {
            SingleTon<Patch>.Instance.LoadAsset(targetCategories, (loadResult) =>
            {
                if (false == loadResult)
                {
                    // The message is picked from LocalString.NetworkError by the integer value of
                    // the current locale.
                    OpenMessageBox(LocalString.NetworkError[(int)CommonNativeBinder.Instance.Locale], MRUtil.QuitGame);
                    return;
                }

			    OnCompleteDownload();
            });
        }
        else
        {
            UIRoot uiStoryFrame = UIManager.Instance.Open("StoryFrame", null, true);
            UIStory uiStory = uiStoryFrame.GetComponent<UIStory>();

            uiStory.CompleteAction = () =>
            {
				OnCompleteDownload();
            };

            SingleTon<Patch>.Instance.LoadAsset(targetCategories, (loadResult) =>
            {
                if (false == loadResult)
                {
                    OpenMessageBox(LocalString.NetworkError[(int)CommonNativeBinder.Instance.Locale], MRUtil.QuitGame);
                    return;
                }

                uiStory.OnCompleteLoad(loadResult);
            });
        }
    }

	private void OnCompleteDownload()
	{
		m_isLoadComplete = true;

		//해외팀 요청 작업으로 SDK에서 자동로그인, 로그인 버전 체크는 로그인화면이 눌러질 때 이뤄지도록 수정
		LoginMode loginMode = LocalSaveData.Instance.loginMode;

		// With a saved LoginMode.Jaguar, the stored SID is reused and the SDK login screen is
		// never shown.
		if (loginMode == LoginMode.Jaguar)
		{
			SingleTon<UserData>.Instance.ID = LocalSaveData.Instance.jaguarSID;
			JaguarLogin.Do(LoginReason.Normal);

            return; 
		}

		//SDK 로그인 화면 띄우기
		UIManager.Instance.OpenIndicator();

		// The indicator opened before this call is closed first thing in the callback. A false
		// result shows an OK message box. An empty SID returns with nothing saved.
		CalsaNexJaguar.ShowLoginUI((result, sid, accountType, is3rdPayment) =>
		{
			UIManager.Instance.CloseIndicator();

			//fail
			if (false == result)
			{
				UIManager.Instance.OpenMessageBoxOK(
					"MessageBoxOK_01",
					4,
					406, 21, null);

				return;
			}

			//cancel
			if (string.IsNullOrEmpty(sid))
			{
				return;
			}
			
			//로그인에 성공 한경우 LocalSaveData에 저장
			//User SID
			//Login Method (GUEST, FACEBOOK, JAGUAR)
			
			//여기서 3파티결제로 선언한다. (튜토리얼 결제 체크를 위해)
			LoginMode subLoginMode = LoginMode.Guest;

			// Any account type string not listed here keeps the Guest mode set above.
			switch (accountType)
			{
				case "JAGUAR8867":
					subLoginMode = LoginMode.Jaguar;
					break;

				case "FACEBOOK":
					subLoginMode = LoginMode.Facebook;
					break;

				case "GUEST":
					subLoginMode = LoginMode.Guest;
					break;
			}
			
			Log.Info("accountType : " + accountType);
			Log.Info("subLoginMode : " + subLoginMode);

            
            // The payment flag, SID and mode are saved before JaguarLogin.Do runs, and UserData.ID
            // is taken from the saved SID.
            LocalSaveData.Instance.is3rdPayment = is3rdPayment;
            LocalSaveData.Instance.jaguarSID = sid;
            LocalSaveData.Instance.subloginMode = subLoginMode;
			SingleTon<UserData>.Instance.ID = LocalSaveData.Instance.jaguarSID;
			JaguarLogin.Do(LoginReason.Normal);
		});
	}

    /// <summary>
    /// Opens the message box first and then sets the text of its "Message" child. The callback is
    /// passed to OpenMessageBoxOK.
    /// </summary>
    private void OpenMessageBox(string message, ButtonCallback callback)
    {
        UIRoot uiMessageBoxOK = UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_Dynamic", 0, 0, 21, callback);
        uiMessageBoxOK.FindChild<UnityTextBox>("Message").Text = message;
    }

    /// <summary>
    /// Escape is ignored while an indicator is showing or back navigation is disabled. With a
    /// single UI layer open it opens QuitFrame. With more than one, it closes only the top layer.
    /// </summary>
    public void Update()
    {
		if(Input.GetKeyUp(KeyCode.Escape))
		{
            if (UIManager.Instance.IsActivityIndicator || !GlobalData.IsAbleBackButton)
            {
                return;
            }

            if (1 == UIManager.Instance.LayerCount)
			{
				UIManager.Instance.Open("QuitFrame", null, true);
			}
			else
			{
				UIManager.Instance.CloseLastLayer();
			}
		}
	}
}
