/*
 * Tests touches against a UI element's clipped rectangle and turns each touch event into a message
 * that the element handles. HitTest rejects the touch while touch is switched off globally or the
 * component or element is inactive, disabled or hidden. It then marks itself as the touched object
 * and offers the touch to its children. The event overrides all fill one reused message and return
 * whether the element consumed it.
 */
using UnityEngine;
using SharedEngine.Input;

namespace SharedEngine.UI
{
    /// <summary>
    /// 다른 Touchable에서 터치 기능을 사용할 수 있도록 터치 정보를 제공해줌.
    /// 터치 처리 결과를 알려줌.
    /// </summary>
    [AddComponentMenu("")]
    [RequireComponent(typeof(UIStateManager))]
    public sealed class TouchableUI : Touchable
	{
		private UIElement m_uiElement = null;
        private Message m_message = new Message();
        private UIRect m_hitTestRect = new UIRect();

		public override bool HitTest(TouchInfo touchInfo, ButtonState state)
        {
            if (!Touchable.IsEnableTouch)
            {
                return false;
            }

            if (!m_isEnable)
            {
                return false;
            }

            if (!m_uiElement.IsActive)
            {
                return false;
            }

            if (!m_uiElement.IsEnable)
            {
                return false;
            }

            if (!m_uiElement.IsVisible)
            {
                return false;
            }

            // m_hitTestRect is reused on each call, and the clipped rectangle is shifted by the
            // element's accumulated local position before the point is tested against it.
            Vector3 accLocalPos = Vector3.zero;
            m_uiElement.GetAccumulatedLocalPosition(ref accLocalPos);

            m_hitTestRect.CopyRect(m_uiElement.UIRenderer.ClippedRect);
            m_hitTestRect.Translate(accLocalPos.x, accLocalPos.y);

            // 터치를 체크하는 영역에 들어오면..
            if (!m_hitTestRect.IsContains(touchInfo.CurrentPos))
            {
                return false;
            }

            // Claiming the touch before the children are tested lets this element keep it when no
            // child takes it.
            touchInfo.CurrentTouchable = this;

            // 자식들에 대한 처리.
            foreach (UIElement it in m_uiElement.Children)
            {
                // 너비가 없거나 높이가 없다면 무시..
                if (0.0f == it.UIRenderer.ClippedRect.Width || 0.0f == it.UIRenderer.ClippedRect.Height)
                {
                    continue;
                }

                Touchable itTouchable = it.GetComponent<Touchable>();

                if (null == itTouchable)
                {
                    continue;
                }

                // The first child that reports a hit ends the loop, so later children are not
                // tested.
                if (itTouchable.HitTest(touchInfo, state))
                {
                    return true;
                }
            }
            
            // Once this element's rectangle contains the point, the result is true whether or not
            // a child was hit.
            return true;
        }

        private bool GenerateMessage(TouchInfo touchInfo, MessageType messageType)
        {
            // Reset clears the last event from the single shared message before it is filled
            // again.
            m_message.Reset();
            m_message.Type = messageType;
            m_message.CausedUI = m_uiElement;
            m_message.TouchInfo = touchInfo;

            m_uiElement.OnMessage(m_message);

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
