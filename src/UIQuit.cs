/*
 * A quit confirmation frame. QuitGame passes a null button and binder to MRUtil.QuitGame.
 * CloseSelf closes whatever layer is topmost in UIManager, not this frame by name.
 */
using UnityEngine;

using Shared;
using Shared.Helper;
using Shared.Data;
using SharedEngine.States;
using SharedEngine.Game;
using SharedEngine.UI;

public class UIQuit : StateEventScript
{
	private UIRoot m_uiRoot;

	public void Awake()
	{
		m_uiRoot = GetComponent<UIRoot>();
	}

	public override void OnEnableUI()
	{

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

	public void QuitGame()
	{
		MRUtil.QuitGame(null, null);
	}

	public void CloseSelf()
	{
		SharedEngine.UI.UIManager.Instance.CloseLastLayer();
	}
}
