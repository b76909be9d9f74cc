/*
 * Option screen that links sliders and check boxes to Config values through getter/setter
 * delegator pairs, which are built in Awake and grouped into one lazily built DataBinder. Each
 * setter writes Config and calls GlobalInitializer.ApplyConfig at once, but saving happens only
 * when the UI is disabled. On enable the delegators are refreshed from Config, and the chat
 * controls are hidden in Colosseum, PVP or world-boss scenes. On focus the saved sub-login mode
 * picks the login icon and whether account change is offered. Logout and account binding are also
 * handled here.
 */
using System;
using Shared.Data;
using Shared.Helper;
using Shared.Network;

using SharedEngine.UI;
using SharedEngine.Game;
using SharedEngine.States;


public class UIOption : StateEventScript
{
    private UIRoot m_uiRoot;
    private DataBinder m_dataBinder;

    /// <summary>
    /// Each delegator pairs a setter that writes and applies Config with a getter that reads it
    /// back.
    /// </summary>
    private DataDelegator<float> m_soundDelegator;
    private DataDelegator<float> m_musicDelegator;
    private DataDelegator<bool> m_lowModeDelegator;
    private DataDelegator<bool> m_damageEffectDelegator;
    private DataDelegator<bool> m_statisticsDelegator;
    private DataDelegator<bool> m_chattingDelegator;

    private Button m_accountChangeButton;

    /// <summary>
    /// Icon for the current sub-login mode; it stays null until OnFocus first sets it.
    /// </summary>
    private DataSource<ImageCompositor> m_loginType = new DataSource<ImageCompositor>(null);
    private DataSource<string> m_loginID = new DataSource<string>("");

    public void Awake()
    {
        // These must exist before the DataBinder property is first read in OnEnableUI, because the
        // binder stores these instances.
        m_soundDelegator = new DataDelegator<float>(SetSFXVolume, GetSFXVolume);
        m_musicDelegator = new DataDelegator<float>(SetBGMVolume, GetBGMVolume);
        m_lowModeDelegator = new DataDelegator<bool>(EnableLowMode, IsLowModeChecked);
        m_damageEffectDelegator = new DataDelegator<bool>(EnableDamageEffect, IsDamageEffectChecked);
        m_statisticsDelegator = new DataDelegator<bool>(EnableStatistics, IsStatisticsChecked);
        m_chattingDelegator = new DataDelegator<bool>(EnableChatting, IsChattingChecked);

        m_uiRoot = GetComponent<UIRoot>();
        m_accountChangeButton = m_uiRoot.FindChild<Button>("AccountChangeButton");
    }

    public override void OnEnableUI()
    {
        // Pushes current Config values into the controls, so changes made elsewhere since the last
        // open are shown.
        m_soundDelegator.SetData(GetSFXVolume());
        m_musicDelegator.SetData(GetBGMVolume());
        m_lowModeDelegator.SetData(IsLowModeChecked());
        m_damageEffectDelegator.SetData(IsDamageEffectChecked());
        m_statisticsDelegator.SetData(IsStatisticsChecked());
        m_chattingDelegator.SetData(IsChattingChecked());

        m_uiRoot.DataBinder = DataBinder;
        m_loginID.Data = LocalSaveData.Instance.jaguarSID;
        
        Button loginType = m_uiRoot.FindChild<Button>("LoginType");
        // Applies whatever icon m_loginType holds at this moment; OnFocus applies it again after
        // updating it.
        loginType.UIRenderer.ChangeImageCompositor(m_loginType.Data);

        // If no state is registered under the current name, the method returns here, and the chat
        // controls keep their previous active state.
        GameState state = GameStateManager.Instance[GameStateManager.Instance.CurrentState.name];
        if (null == state)
            return;

        // Colosseum and PVP must match the state name exactly, while worldboss is a
        // case-insensitive substring of the scene to load; for example, a scene named WorldBoss_A
        // hides chat.
        if (GameStateManager.Instance.CurrentState.name == "Colosseum" || GameStateManager.Instance.CurrentState.name == "PVP" || state.m_sceneNameToLoad.ToLower().Contains("worldboss"))
        {
            m_uiRoot.FindChild<ImageBox>("ChatTextImage").IsActive = false;
            m_uiRoot.FindChild<CheckBox>("ChatCheckBox").IsActive = false;
        }
        else
        {
            m_uiRoot.FindChild<ImageBox>("ChatTextImage").IsActive = true;
            m_uiRoot.FindChild<CheckBox>("ChatCheckBox").IsActive = true;
        }

    }

    public override void OnDisableUI()
    {
        // Setters apply changes live, but changes are only persisted here, once per close.
        SaveConfig();
    }

    public override void OnFocus()
    {
        // Uses subloginMode, not loginMode; only Facebook and Guest show the account-change
        // button, and any unlisted mode gets the "empty" image.
        LoginMode loginModeType = LocalSaveData.Instance.subloginMode;
        switch (loginModeType)
        {
            case LoginMode.Facebook:
                m_accountChangeButton.IsActive = true;
                m_loginType.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_login_facebook");
                break;
            case LoginMode.Guest:
                m_accountChangeButton.IsActive = true;
                m_loginType.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_login_guest");
                break;
            case LoginMode.Jaguar:
                m_accountChangeButton.IsActive = false;
                m_loginType.Data = AssetManager.ImageCompositor.Retrieve("mp_ui_login_jaguar");
                break;
            default:
                m_accountChangeButton.IsActive = false;
                m_loginType.Data = AssetManager.ImageCompositor.Retrieve("empty");
                break;
        }

        Button loginType = m_uiRoot.FindChild<Button>("LoginType");
        loginType.UIRenderer.ChangeImageCompositor(m_loginType.Data);
    }

    public override void OnLostFocus()
    {
    }

    public DataBinder DataBinder
    {
        get
        {
            if (null == m_dataBinder)
            {
                m_dataBinder = new DataBinder();
                m_dataBinder.SetDelegator("SFXSlider", m_soundDelegator);
                m_dataBinder.SetDelegator("BGMSlider", m_musicDelegator);
                m_dataBinder.SetDelegator("LowModeCheckBox", m_lowModeDelegator);
                m_dataBinder.SetDelegator("DamageViewCheckBox", m_damageEffectDelegator);
                m_dataBinder.SetDelegator("BattleStatsCheckBox", m_statisticsDelegator);
                m_dataBinder.SetDelegator("ChatCheckBox", m_chattingDelegator);

                // Unlike the entries above, this one uses the DataSource's own delegator instead
                // of a getter/setter pair.
                m_dataBinder.SetDelegator("LoginIDString", m_loginID.Delegator);
            }

            return m_dataBinder;
        }
    }

    public UIOption()
    {
    }

    public void CloseSelf()
    {
        UIManager.Instance.Close("OptionFrame");
    }

    public void LogOut()
    {
        // Continues only when loginMode is Guest and the current state is Village; any other
        // combination returns without doing anything.
        if ((LoginMode.Guest != LocalSaveData.Instance.loginMode) || ("Village" != GameStateManager.Instance.CurrentState.name.ToString()))
        {
            return;
        }

        // The transition target is set before the loading frame opens.
        UILoading.NextTransition = "LoginTitle";
        UIManager.Instance.OpenLoadingFrame();
    }

    public void OnBindJaguarMember()
    {
        // Proceeds only when loginMode is Jaguar and subloginMode is not yet Jaguar, so an already
        // bound account is not bound again.
        if ((LoginMode.Jaguar != LocalSaveData.Instance.loginMode) || (LoginMode.Jaguar == LocalSaveData.Instance.subloginMode))
        {
            return;
        }

        // The indicator stays open until the callback runs, and is closed on both success and
        // failure.
        UIManager.Instance.OpenIndicator();
        CalsaNexJaguar.ShowBindMember(LocalSaveData.Instance.jaguarSID, (result) =>
        {
            UIManager.Instance.CloseIndicator();
            if (!result)
            {
                UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 4, (int)TextID.FAIL_BIND_GUEST_ACCOUNT);
                return;
            }

            // On success the sub-mode is switched and saved at once, so the next OnFocus hides the
            // account-change button.
            LocalSaveData.Instance.subloginMode = LoginMode.Jaguar;
            LocalSaveData.Save();

            UIManager.Instance.OpenInstantMessageBox((int)TextID.SUCCESS_BIND_GUEST_ACCOUNT, 0);
        });
    }



    #region Utility
    float GetSFXVolume()
    {
        return Config.SFXVolume;
    }

    /// <summary>
    /// Returns true for every input; the volume is not range-checked here.
    /// </summary>
    bool SetSFXVolume(float volume)
    {
        Config.SFXVolume = volume;
        GlobalInitializer.ApplyConfig();

        return true;
    }
    
    float GetBGMVolume()
    {
        return Config.BGMVolume;
    }

    /// <summary>
    /// Same pattern as SetSFXVolume, but public.
    /// </summary>
    public bool SetBGMVolume(float volume)
    {
        Config.BGMVolume = volume;
        GlobalInitializer.ApplyConfig();

        return true;
    }

    /// <summary>
    /// Every Enable* setter writes one Config flag, reapplies the whole config and reports success.
    /// </summary>
    bool EnableLowMode(bool isEnable)
    {
        Config.IsLowMode = isEnable;
        GlobalInitializer.ApplyConfig();

        return true;
    }
    
    bool EnableDamageEffect(bool isEnable)
    {
        Config.IsShowDamageEffect = isEnable;
        GlobalInitializer.ApplyConfig();

        return true;
    }

    bool EnableStatistics(bool isEnable)
    {
        Config.IsShowStatistics = isEnable;
        GlobalInitializer.ApplyConfig();

        return true;
    }

    bool EnableChatting(bool isEnable)
    {
        Config.IsShowChatting = isEnable;
        GlobalInitializer.ApplyConfig();

        return true;
    }

    bool EnablePush(bool isPush)
    {
        return true;
    }

    bool IsLowModeChecked()
    {
        return Config.IsLowMode;
    }

    bool IsDamageEffectChecked()
    {
        return Config.IsShowDamageEffect;
    }
    
    bool IsStatisticsChecked()
    {
        return Config.IsShowStatistics;
    }

    bool IsChattingChecked()
    {
        return Config.IsShowChatting;
    }

    /// <summary>
    /// Called from OnDisableUI, so slider and check box edits reach storage only on close.
    /// </summary>
    void SaveConfig()
    {
        GlobalInitializer.SaveConfig();
    }
    
    # endregion
}
