/*
 * Runs the login title scene: it places the title graphic under the scaled GUI node, opens the
 * login selection frame and binds its three buttons. The Weldato button opens the login frame,
 * while the guest and Facebook buttons start those login flows with LoginReason.Normal.
 */
using UnityEngine;

using SharedEngine.UI;
using SharedEngine.Game;
using SharedEngine.Input;
using Shared.Data;

public class LoginTitle : GameMain
{
    private Button m_guestLoginButton;
    private Button m_weldatoLoginButton;
    private Button m_facebookLoginButton;

    #region Input
    /// <summary>
    /// Returns true for every signal, whatever its code, state or value.
    /// </summary>
    protected override bool ReceiveVirtualInput(SignalCode code, SignalState state, float signalValue, float continousTime)
    {
        return true;
    }
    #endregion

    #region Life Cycle
    protected override void OnPostAwake()
    {
        TouchScreen.IsMultiTouch = false;
    }

    protected override void OnPostStart()
    {
        Object titlePrefab = Resources.Load("Global/title");
        GameObject title = GameObject.Instantiate(titlePrefab) as GameObject;
        // Setting transform.parent keeps the world position and changes localPosition, so the
        // prefab's own local position is saved first and restored after reparenting.
        Vector3 vec = title.transform.localPosition;
        title.transform.parent = m_scaledGUINode.transform;
        title.transform.localScale = Vector3.one;
        title.transform.localPosition = vec;
        // The three buttons are looked up by name in this frame, so renaming them in the frame
        // breaks these lookups.
        UIRoot root = UIManager.Instance.Open("SelectLoginIPhoneFrame", null, true);

        m_guestLoginButton = root.FindChild<Button>("GuestLoginButton");
        m_guestLoginButton.ButtonCallback = OnGuestLogin;
        m_weldatoLoginButton = root.FindChild<Button>("WeldatoLoginButton");
        m_weldatoLoginButton.ButtonCallback = OnWeldatoLogin;
        m_facebookLoginButton = root.FindChild<Button>("FacebookLoginButton");
        m_facebookLoginButton.ButtonCallback = OnFacebookLogin;
       
    }
    #endregion

    #region Callback
    private void OnWeldatoLogin (UIElement button, DataBinder databinder)
    {
        UIManager.Instance.Open("LoginFrame", null, true);
    }
    private void OnFacebookLogin(UIElement button, DataBinder databinder)
    {
        FacebookLogin.Do(LoginReason.Normal);
    }
    private void OnGuestLogin(UIElement button, DataBinder databinder)
    {
        GuestLogin.Do(LoginReason.Normal);
    }
    #endregion
}
