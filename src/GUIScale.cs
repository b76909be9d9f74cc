/*
 * Stores a reference screen size and stretches a UI node horizontally so that it matches the
 * camera's actual aspect ratio. CalcGUIScale sets the width, height and hot spot that the
 * read-only properties expose, so until it runs they hold 1280, 720 and zero.
 */
using UnityEngine;
using Shared.Helper;

/// <summary>
/// 屏幕自适应
/// </summary>

/// <summary>
/// Gui缩放
/// </summary>
public sealed class GUIScale : SingleTon<GUIScale>
{
    #region 成员变量
    Vector2 m_hotSpot = Vector2.zero;
    float m_screenWidth = 1280;
    float m_screenHeight = 720;
    #endregion

    #region 构造函数
    private GUIScale()
    { }
    #endregion

    #region Set&Get

    public Vector2 HotSpot
    {
        get { return m_hotSpot; }
    }

    public float ScreenWidth
    {
        get { return m_screenWidth; }
    }

    public float ScreenHeight
    {
        get { return m_screenHeight; }
    }
    #endregion

    #region 计算Gui缩放比
    public void CalcGUIScale(float width, float height,Transform scaledNode,Camera uiCamera)
    {
        m_screenWidth = width;
        m_screenHeight = height;
        m_hotSpot = uiCamera.ViewportToWorldPoint(new Vector3(0.5f,0.5f,0));

        float fCurScreenAspect = uiCamera.aspect;						// 屏幕当前宽高比
        float fFixScreenAspect = (float)width / (float)height;	    // 屏幕修正宽高比
        // With a 1280x720 reference (about 1.78) and a 4:3 camera (about 1.33), fScale is 0.75,
        // while an equal aspect gives 1.
        float fScale = fCurScreenAspect / fFixScreenAspect;			// 屏幕矫正缩放比

        Vector3 localSca = scaledNode.localScale;
        localSca.x = fScale;
        // The viewport-centre x is scaled by the same factor so that it follows the rescaled node.
        m_hotSpot.x *= localSca.x;
        scaledNode.localScale = localSca;
    }
    #endregion
}
