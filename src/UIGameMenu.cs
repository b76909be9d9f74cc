/*
 * Fills the game menu from the menu table for the current login mode and opens the frame, dialog
 * or service that matches the tapped entry. The list is rebuilt only when the login mode differs
 * from the one it was last built for; otherwise the existing entries are bound again as they are.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

using SharedEngine.UI;
using SharedEngine.Game;
using SharedEngine.States;
using SharedEngine.NativeBinder;

using Shared;
using Shared.Data;
using Shared.Helper;


public class UIGameMenu : StateEventScript {
	private ListBox m_listBox;

	/// <summary>
	/// Starts at Invalid, so the first enable builds the list unless the saved mode is also
	/// Invalid.
	/// </summary>
	private LoginMode m_prevLoginMode = LoginMode.Invalid;
	private DataBinderList m_menuDatas = new DataBinderList("MenuList");

	public void Awake()
	{
		UIRoot root = GetComponent<UIRoot>();
		m_listBox   = root.FindChild<ListBox>("MenuList");

		m_listBox.SelectedCallback = SelectedListBox;
	}

	public override void OnEnableUI()
	{
		m_listBox.DataBinder = m_menuDatas.SelfDataBinder;

		if(m_prevLoginMode == LocalSaveData.Instance.loginMode)
			return;

		m_prevLoginMode = LocalSaveData.Instance.loginMode;

		// Entries are added without notifying, then a single Notify refreshes the list box once.
		m_menuDatas.Clear(false);

		List<GameMenuProperty> gameMenuProperties = GameMenuTable.GetProperties(m_prevLoginMode);

		foreach(GameMenuProperty property in gameMenuProperties)
		{
			GameMenuData data = new GameMenuData(property);

			m_menuDatas.AddData(data.DataBinder, false);
		}

		m_menuDatas.Notify();
	}

	public override void OnDisableUI()
	{}

	public override void OnFocus()
	{}

	public override void OnLostFocus()
	{}

	public void CloseSelf()
	{
		UIManager.Instance.CloseLastLayer();
	}

	private void SelectedListBox(UIElement selectedUI)
	{
		if(null == selectedUI.DataBinder) return;

		GameMenuData data = selectedUI.DataBinder.Get<GameMenuData>("Self");

		switch(data.MenuType)
		{
		case GameMenuType.VIP:
			UIManager.Instance.Open("VIPFrame", (DataBinder)null, true);
			break;
		case GameMenuType.Notice:
			UIManager.Instance.Open("NoticeFrame", (DataBinder)null, true);
			break;
		case GameMenuType.Coupon:
			UIManager.Instance.Open("CouponFrame", (DataBinder)null, true);
			break;
		case GameMenuType.Calendar:
			UIManager.Instance.Open("CalendarFrame", (DataBinder)null, true);
			break;
		case GameMenuType.Community:
			// Community asks for confirmation first; only a yes reaches OnOpenCommunityWebView.
			UIManager.Instance.OpenMessageBoxYesNo("MessageBoxYesNo", titleID: 0, messageID: 503, yesButtonNameID: 21, noButtonNameID: 14, okyes: OnOpenCommunityWebView);
			break;
		case GameMenuType.Prologue:
			UIManager.Instance.Open("StoryFrame", (DataBinder)null, true);
			break;
		case GameMenuType.Service:
			CalsaNexJaguar.ShowCustomerService(LocalSaveData.Instance.jaguarSID, SingleTon<UserData>.Instance.Nickname, (result) => { });
			break;
		}
	}

	private void OnOpenCommunityWebView(UIElement button, DataBinder dataBinder)
	{
		// Only the KOR and TAI locales open a page; any other locale does nothing.
		switch(CommonNativeBinder.Instance.Locale)
		{
		case Locale.KOR:
			Application.OpenURL("http://community.example/cafe");
			break;
		case Locale.TAI:
			Application.OpenURL("https://social.example/page");
			break;
		}
	}
}
