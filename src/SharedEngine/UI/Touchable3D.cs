/*
 * Hit-tests and forwards touches for a UI element placed by a 3D transform. HitTest checks the
 * element's clipped rect, moved to its accumulated position, and claims the touch for itself. It
 * then stops at the first child Touchable that also hits. Each touch event override becomes a
 * message of the matching type sent to the element, returning whether it was consumed. Awake must
 * run before any hit test, since it caches the UIElement every method uses.
 */
using UnityEngine;
using SharedEngine.Input;

namespace SharedEngine.UI
{
// 3D 트랜스폼으로 되어있는 터치 입력 처리.
[RequireComponent(typeof(UIStateManager))]
[AddComponentMenu("")]
public sealed class Touchable3D : Touchable 
{
    private UIElement m_uiElement;
    /// <summary>
    /// Reset and refilled for every event, so its contents only hold until the next event.
    /// </summary>
    Message m_message = new Message();
    UIRect m_hitTestRect = new UIRect();

    public override bool HitTest(TouchInfo touchInfo, ButtonState state)
    {
        // Disabled, inactive or invisible elements never hit, and their children are not tested.
        if (false == m_isEnable) return false;
        if (false == m_uiElement.IsActive) return false;
        if (false == m_uiElement.IsEnable) return false;
        if (false == m_uiElement.IsVisible) return false;

        // 나의 월드 좌표를 얻어냄.
        Vector3 worldPosition = Vector3.zero;
        m_uiElement.GetAccumulatedLocalPosition(ref worldPosition);

        m_hitTestRect.CopyRect(m_uiElement.UIRenderer.ClippedRect);
        m_hitTestRect.Translate(worldPosition.x, worldPosition.y);

        // 자신을 터치했는지 먼저 체크함.
        if (false == m_hitTestRect.IsContains(touchInfo.CurrentPos)) {
            return false;
        }

        // The touch is claimed before children are tested, so it stays with this element unless a
        // child's hit test replaces it.
        touchInfo.CurrentTouchable = this;

        foreach (UIElement element in m_uiElement.Children) {
            // 자신의 크기가 0 이면 다음 자식을 실행할 필요가 없음.
            if (0.0f == element.UIRenderer.ClippedRect.Width) continue;
            if (0.0f == element.UIRenderer.ClippedRect.Height) continue;

            // 이놈은 Touchable 이 아닐 확률이 높음 :-). 
            Touchable touchable = element.GetComponent<Touchable>();
            if (null == touchable) continue;

            if (touchable.HitTest(touchInfo, state)) {
                // The first child that hits ends the loop, so later children are not tested.
                return true;
            }
        }

        // 스스로를 눌렀으면 무조건 true임.   
        return true;
    }
    
    bool GenerateMessage(TouchInfo touchInfo, MessageType messageType)
    {
        m_message.Reset();
        m_message.Type = messageType;
        m_message.CausedUI = m_uiElement;
        m_message.TouchInfo = touchInfo;
        m_uiElement.OnMessage(m_message);
        // The result tells the caller whether the element consumed the message.
        return m_message.IsConsume;
    }

    public override bool Down(TouchInfo touchInfo)
    {
        return GenerateMessage(touchInfo, MessageType.Down);
    }

    public override bool Tap(TouchInfo touchInfo)
    {
        return GenerateMessage(touchInfo, MessageType.Tap);
    }

    public override bool DragStart(TouchInfo touchInfo)
    {
        return GenerateMessage(touchInfo, MessageType.DragStart);
    }

    public override bool DragEnd(TouchInfo touchInfo)
    {
        return GenerateMessage(touchInfo, MessageType.DragEnd);
    }

    public override bool DragIn(TouchInfo touchInfo)
    {
        return GenerateMessage(touchInfo, MessageType.DragIn);
    }

    public override bool Pressed(TouchInfo touchInfo)
    {
        return GenerateMessage(touchInfo, MessageType.Pressed);
    }

    public override bool Up(TouchInfo touchInfo)
    {
        return GenerateMessage(touchInfo, MessageType.Up);
    }
    
    public override bool DoubleTap(TouchInfo touchInfo)
    {
        return GenerateMessage(touchInfo, MessageType.DoubleTap);
    }

	public void Awake() 
    {
        m_uiElement = GetComponent<UIElement>();
	}
}
}
