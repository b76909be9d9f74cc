using System;
using SharedEngine.Input;
using SharedEngine.UI;
using UnityEngine;

namespace SharedEngine.UI
{
    [RequireComponent(typeof(PD_UIStateManager))]
    public sealed class PD_TouchableUI : Touchable
    {
        private PD_UIMessage m_message = new PD_UIMessage();
        private PD_UIElement m_uiElement;
        private UIRect m_hitTestRect = new UIRect();

        public override bool HitTest(TouchInfo touchInfo, ButtonState state)
        {
            // The global switch, this component's own flag and the element's active and enabled
            // states must all be true before a touch can hit.
            if (!IsEnableTouch || !m_isEnable || !m_uiElement.IsActive || !m_uiElement.IsEnable)
                return false;

            Vector3 accumLocalPos = Vector3.zero;
            m_uiElement.GetAccumLocalPos(ref accumLocalPos);

            // HitTest를 수행한다.
            // 1. 가장 상위에서 부터 체크를 하여 하위 UI에 대한 체크는 반환된 값이 true일 때까지만 시행한다.
            m_hitTestRect.CopyRect(m_uiElement.ClippedRect);
            // ClippedRect is local to the parent, so it is shifted by the accumulated offset of
            // all ancestors to land in the same space as the touch position.
            m_hitTestRect.Translate(accumLocalPos.x, accumLocalPos.y);

            // 2. 터치 되는지 확인한다.
            if (!m_hitTestRect.IsContains(touchInfo.CurrentPos))
                return false;

            // 현재 터치된 대상을 설정한다.
            touchInfo.CurrentTouchable = this;

            // 현재 버튼 다운이 눌린 상태이고 만일 히트 콜백이 있다면 Hit 호출
            if (ButtonState.Down == state && null != m_uiElement.HitCallback)
                m_uiElement.Hit();

            // 3. 부분적인 체크 : 하위 UI의 대해서는 개별적인 체크가 나으니....
            foreach (PD_UIElement iter in m_uiElement.Children)
            {
                // 폭 또는 높이가 0인 소속 UI이면 Hit 체크를 하지 않아도 된다.
                if (iter.ClippedRect.Width == 0 || iter.ClippedRect.Height == 0 ||
                    iter.Touchable == null || iter.IsTouchable == false)
                    continue;

                // The first child that reports a hit ends the search, so children earlier in
                // Children take priority over later siblings.
                if (iter.Touchable.HitTest(touchInfo, state))
                    return true;

            }
            // hit test에 통과되었으므로 자신을 터치 상태로 만든다.
            return true;
        }

        /// <summary>
        /// One message object is reused for every event, so a handler must not keep a reference
        /// after OnMessage returns.
        /// </summary>
        private bool GenerateMessage(TouchInfo touchInfo, PD_UIMessageType messageType)
        {
            // 멤버 변수 초기화
            m_message.Reset();
            m_message.Type = messageType;
            m_message.CausedUI = m_uiElement;
            m_message.TouchInfo = touchInfo;

            // 이벤트 메시지 핸들러 호출~
            m_uiElement.OnMessage(m_message);

            // The returned value is whatever the handler set; true means the event was consumed.
            return m_message.IsConsume;
        }

        public override bool Down(TouchInfo touchInfo)
        {
            return GenerateMessage(touchInfo, PD_UIMessageType.Down);
        }

        public override bool Tap( TouchInfo touchInfo)
        {
            return GenerateMessage(touchInfo, PD_UIMessageType.Tap);
        }

        public override bool DragStart(TouchInfo touchInfo)
        {
            return GenerateMessage(touchInfo, PD_UIMessageType.DragStart);
        }

        public override bool DragEnd(TouchInfo touchInfo)
        {
            return GenerateMessage(touchInfo, PD_UIMessageType.DragEnd);
        }

        public override bool DragIn(TouchInfo touchInfo)
        {
            return GenerateMessage(touchInfo, PD_UIMessageType.DragIn);
        }

        public override bool Pressed(TouchInfo touchInfo)
        {
            return GenerateMessage(touchInfo, PD_UIMessageType.Pressed);
        }

        public override bool Up(TouchInfo touchInfo)
        {
            return GenerateMessage(touchInfo, PD_UIMessageType.Up);
        }

        public override bool DoubleTap(TouchInfo touchInfo)
        {
            return GenerateMessage(touchInfo, PD_UIMessageType.DoubleTap);
        }

        public void Awake()
        {
            m_uiElement = GetComponent<PD_UIElement>();
        }
    }
}
