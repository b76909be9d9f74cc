/*
 * UI state script whose Awake and lifecycle hooks all have empty bodies, so it adds no behaviour.
 */
using SharedEngine;
using SharedEngine.UI;
using SharedEngine.Network;
using SharedEngine.States;

public class UIGoogleMenu : StateEventScript
{
	public void Awake()
	{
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
}
