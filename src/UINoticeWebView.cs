/*
 * Overlays a native web view showing the notice URL from the patch market config, inset from the
 * screen edges, when the UI opens. It closes that view by its Notice key when the UI closes.
 */
using UnityEngine;
using SharedEngine.UI;
using SharedEngine.States;
using Shared;
using Shared.Helper;
using SharedEngine.NativeBinder;
using SharedEngine.Patch;

public class UINoticeWebView : StateEventScript
{
    UIRoot m_uiRoot;
    
    public void Awake()
    {
        m_uiRoot = GetComponent<UIRoot>();
    }
    
    // UI Open
    public override void OnEnableUI()
    {   
        float width = Screen.width;
        float height = Screen.height;

        // The insets are fractions of the current screen. On 1920x1080, left and right are
        // round(1920*0.111) = 213 px, top is round(1080*0.225) = 243 px and bottom is
        // round(1080*0.125) = 135 px.
        int offsetLeft = Mathf.RoundToInt(width * 0.111f);
        int offsetRight = Mathf.RoundToInt(width * 0.111f);
        int offsetTop = Mathf.RoundToInt(height * 0.225f);
        int offsetBtm = Mathf.RoundToInt(height * 0.125f);

        // With no market config or an empty URL, no web view is opened.
        if (SingleTon<Patch>.Instance.MarketConfig == null)
            return;

        string url = SingleTon<Patch>.Instance.MarketConfig.noticeUrl;
        if (string.IsNullOrEmpty(url))
            return;

        CommonNativeBinder.Instance.OpenWebView("Notice", url, offsetLeft, offsetTop, offsetRight, offsetBtm, true);
    }
    
    // UI Close
    public override void OnDisableUI()
    {
        CommonNativeBinder.Instance.CloseWebView("Notice");
    }

    // UI Focus
    public override void OnFocus()
    {

    }
    
    // UI Lost focus
    public override void OnLostFocus()
    {
        
    }

    public void CloseSelf()
    {
        UIManager.Instance.Close("NoticeFrame");
    }
}
