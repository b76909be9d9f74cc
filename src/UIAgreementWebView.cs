/*
 * Runs an agreement screen with two native web views side by side and two toggles bound to the UI.
 * Confirm needs both toggles on. Otherwise it hides the views and shows a message whose OK
 * callback shows them again. On success it closes this screen and opens the title frame. Escape
 * either hides the views and asks to quit, with "no" restoring them, or, when they are already
 * hidden, shows them and closes the top layer. m_isVisibleWebView tracks which case applies.
 */
using UnityEngine;
using Shared.Data;
using SharedEngine.UI;
using SharedEngine.NativeBinder;
using SharedEngine.States;

public class UIAgreementWebView : StateEventScript {
	public void Awake()
	{
		// Bindings are made in Awake so the binder is complete before OnEnableUI assigns it to the
		// root.
		m_dataBinder.SetDelegator("ServiceCheck",		m_isAgreementService.Delegator);
		m_dataBinder.SetDelegator("PrivacyCheck",		m_isAgreementPrivacy.Delegator);

		m_uiRoot = GetComponent<UIRoot>();
	}

	const string ServiceURL = "http://www.publisher.example/service.html";
	const string PrivacyURL = "http://www.publisher.example/privacy.html";
	
	public override void OnEnableUI() 
	{
		m_uiRoot.DataBinder = m_dataBinder;
		
		
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		
		// Positions and sizes are fractions of the screen; both views start at 5% of the height
		// and are 25% of it tall.
		int serviceX = Mathf.RoundToInt(screenWidth * 0.05f);
		int serviceY = Mathf.RoundToInt(screenWidth * 0.52f);
		int privacyX = Mathf.RoundToInt(screenWidth * 0.52f);
		int privacyY = Mathf.RoundToInt(screenWidth * 0.05f);
		int webtop = Mathf.RoundToInt(screenHeight * 0.05f);
		int webHeight = Mathf.RoundToInt(screenHeight * 0.25f);
		
		CommonNativeBinder.Instance.OpenWebView("Service", ServiceURL, serviceX, webtop, serviceY, webHeight, true);
		CommonNativeBinder.Instance.OpenWebView("Privacy", PrivacyURL, privacyX, webtop, privacyY, webHeight, true);
		
		m_isVisibleWebView = true;

	}
	public override void OnDisableUI() 
	{
		CommonNativeBinder.Instance.CloseWebView("Service");
		CommonNativeBinder.Instance.CloseWebView("Privacy");
	}

	public void ToggleService()
	{
		m_isAgreementService.Data = !m_isAgreementService.Data;
	}
	
	public void TogglePrivacy()
	{
		m_isAgreementPrivacy.Data = !m_isAgreementPrivacy.Data;
	}

	public void Confirm()
	{
		if(false == m_isAgreementPrivacy.Data
		   || false == m_isAgreementService.Data)
		{
			HideWebView();
			// ShowWebView is passed as the OK callback so the views come back after the message
			// closes.
			UIManager.Instance.OpenMessageBoxOK("MessageBoxOK_01", 0, 147, 0, ShowWebView);
			return;
		}
		
		UIManager.Instance.Close("AgreementWebView");
		UIManager.Instance.Open("TitleFrame");
	}

	private DataSource<bool> m_isAgreementService = new DataSource<bool>(false);
	private DataSource<bool> m_isAgreementPrivacy = new DataSource<bool>(false);

	private DataBinder m_dataBinder = new DataBinder();
	private UIRoot m_uiRoot;

	public override void OnFocus(){}
	public override void OnLostFocus(){}

	private bool m_isVisibleWebView = false;

	public void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape is ignored while the activity indicator is shown.
			if (UIManager.Instance.IsActivityIndicator)
				return;

			if (m_isVisibleWebView)
			{
				HideWebView();
				UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", 0, 425, 21, 14, MRUtil.QuitGame, ShowWebView);
			}
			else
			{
				// Called with nulls because it only uses the callback signature; it also marks the
				// views as visible again.
				ShowWebView(null, null);
				UIManager.Instance.CloseLastLayer();
			}
		}
	}

	void ShowWebView(UIElement button, DataBinder dataBinder)
	{
		m_isVisibleWebView = true;
		CommonNativeBinder.Instance.SetVisibleWebView("Service", true);
		CommonNativeBinder.Instance.SetVisibleWebView("Privacy", true);
	}
	
	void HideWebView()
	{
		m_isVisibleWebView = false;
		CommonNativeBinder.Instance.SetVisibleWebView("Service", false);
		CommonNativeBinder.Instance.SetVisibleWebView("Privacy", false);
	}

}
