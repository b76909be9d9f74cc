// Stand-in for the web-view plug-in's WebViewObject: there is no embedded browser, so it shows nothing.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    Action<string> m_callback;
    bool m_visible;

    /// <summary>Keeps the callback; no page ever calls it.</summary>
    public void Init(Action<string> callback)
    {
        m_callback = callback;
    }

    public void LoadURL(string url)
    {
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
    }

    public void SetVisibility(bool visibility)
    {
        m_visible = visibility;
    }
}
