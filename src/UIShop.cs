/*
 * Shop hub screen with no lifecycle work. Its public methods open the cubic, gold or item shop
 * frame by name, and closing removes the last UI layer rather than a named frame.
 */
using Shared.Data;
using SharedEngine.UI;
using SharedEngine.States;

public class UIShop : StateEventScript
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

	public void CloseSelf()
	{
		UIManager.Instance.CloseLastLayer();
	}

	public void OpenCubicShop()
	{
		UIManager.Instance.Open("CubicShopFrame");
	}

    public void OpenGoldShop()
    {
        UIManager.Instance.Open("GoldShopFrame");
    }

    public void OpenItemShop()
    {
        UIManager.Instance.Open("ItemShopFrame");
    }
}
