/*
 * A scroll bar element that sizes, places and moves its bar image to follow a Scrollable. Setting
 * Scrollable stores the viewed client rect and places the bar at the view's XMax, YMin corner
 * (vertical) or XMin, YMin corner (horizontal), stretched to the view's length.
 * UpdatePositionRatio then fixes the content-to-view ratio that UpdateBarPosition uses to turn
 * content scroll deltas into bar movement, and UpdateBarSize scales the bar to the visible
 * fraction. Touch messages drive state transitions, and each LateUpdate clips once and disables
 * the component.
 */
using System;
using System.Linq;
using UnityEngine;
using SharedEngine.States;

namespace SharedEngine.UI
{
    [RequireComponent(typeof(TouchableUI))]
    [AddComponentMenu("")]
    public sealed class ScrollBar : UIElement
    {
        public ImageBox m_barImage;
        public ScrollDirection m_scrollDirection;
        /// <summary>
        /// Content size over view size along the scroll axis; starts at 1 so the bar moves with the
        /// content before UpdatePositionRatio runs.
        /// </summary>
        private float m_ratio = 1f;
        private UIRect m_viewClientRect;
        private Scrollable m_targetScrollable = null;

        public ImageBox BarImage
        {
            set
            {
                // Only the first assigned image is kept and added as a child; later assignments
                // are ignored.
                if (null != m_barImage) return;
                m_barImage = value;
                AddChild(m_barImage);
            }
        }

        public ScrollDirection Direction
        {
            get
            {
                return m_scrollDirection;
            }
            set
            {
                m_scrollDirection = value;
            }
        }

        public Scrollable Scrollable
        {
            set
            {
                m_targetScrollable = value;
                // Must be set before UpdatePositionRatio, which reads this rect and the target.
                m_viewClientRect = m_targetScrollable.ScrollUIElement.UIRenderer.ClientRect;
                UpdateScrollBarSize();
            }
        }

        internal override void OnNotifyState(ObserveStateInfo observedStateInfo)
        {
        }

        internal override void OnProcessMessage(Message message)
        {
            // Down changes state without consuming the message; Tap and DragEnd are consumed, and
            // every message then goes to the base handler.
            switch (message.Type)
            {
                case MessageType.Down:
                    StateManager.SetTransition("Down");
                    break;
                case MessageType.Tap:
                    message.Consume();
                    StateManager.SetTransition("Tap");
                    break;
                case MessageType.DragEnd:
                    message.Consume();
                    StateManager.SetTransition("Cancel");
                    break;
            }
            base.OnProcessMessage(message);
        }

        internal override void OnPostAwake()
        {            
        }

        internal override void OnPostStart()
        {            
        }

        internal override void OnLateUpdate()
        {
            // Clips once and disables itself, so clipping reruns only when the component is
            // enabled again.
            ExecuteClip();
            enabled = false;
        }

        internal override void ReleaseDataBinder()
        {

        }

        public void ResetBarPosition()
        {
            m_barImage.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// 변화되는 스크롤 위치가 곧 바의 위치가 되도록 설정합니다.
        /// </summary>
        /// <param name="delta"></param>
        public void UpdateBarPosition(Vector3 delta)
        {
            Vector3 cur_pos_delta = m_barImage.transform.localPosition;

            if (ScrollDirection.Vertical == m_scrollDirection)
            {
                // Divides the content delta by the ratio: with content 800 tall and a view 200
                // tall, m_ratio is 4, so a 40-unit scroll moves the bar 10.
                float position_delta = delta.y / m_ratio;
                cur_pos_delta.y = cur_pos_delta.y + position_delta;
            }            
            else
            {
                float position_delta = delta.x / m_ratio;
                // The horizontal position is clamped at 0; the vertical one is not.
                cur_pos_delta.x = Mathf.Max(0f, cur_pos_delta.x + position_delta);
            }

            m_barImage.transform.localPosition = cur_pos_delta;
        }

        public void UpdateBarSize()
        {   
            // 스크롤바가 수평인 경우
            if (ScrollDirection.Horizontal == m_scrollDirection)
            {
                // Bar length is the view length times the visible fraction: a view of 200 over a
                // limit of 800 gives 0.25, so the bar is 50 wide.
                float width_ratio = m_viewClientRect.Width / m_scrollable.LimitRect.Width;
                float bar_width = m_viewClientRect.Width * width_ratio;

                UIRect rect = m_barImage.UIRenderer.OriginalRect;
                rect.Width = bar_width;

                m_barImage.UIRenderer.SetRect(rect);
            }
            // 스크롤바가 수직인 경우
            else if (ScrollDirection.Vertical == m_scrollDirection)
            {
                float height_ratio = m_viewClientRect.Height / m_scrollable.LimitRect.Height;
                float bar_height = m_viewClientRect.Height * height_ratio;
                
                UIRect rect = m_barImage.UIRenderer.OriginalRect;
                rect.Height = bar_height;
                m_barImage.UIRenderer.SetRect(rect);
            }
        }

        /// <summary>
        /// 스크롤바위치와 스크롤영역의 비율을 업데이트 합니다.
        /// </summary>
        public void UpdatePositionRatio()
        {            
            // 스크롤바가 수직인 경우
            if (ScrollDirection.Vertical == m_scrollDirection)
            {
                // Computed only when called; after the content or view size changes it must run
                // again before UpdateBarPosition.
                m_ratio = m_targetScrollable.LimitRect.Height / m_viewClientRect.Height;
            }
            else
            {
                m_ratio = m_targetScrollable.LimitRect.Width / m_viewClientRect.Width;    
            }            
        }

        private void UpdateScrollBarSize()
        {
            UIRect client_rect = new UIRect();
            client_rect.CopyRect(m_viewClientRect);

            // The client rect is moved by the scrollable's local position so the bar sits beside
            // the view where it is placed.
            Vector3 cur_pos = m_targetScrollable.transform.localPosition;
            client_rect.Translate(cur_pos.x, cur_pos.y);

            // 스크롤바가 수직인 경우
            if (ScrollDirection.Vertical == m_scrollDirection)
            {
                // x and y are replaced; only z comes from the world position before it is written
                // as a local position.
                Vector3 pos = transform.position;
                pos.x = client_rect.XMax;
                pos.y = client_rect.YMin;
                transform.localPosition = pos;

                UIRenderer.OriginalRect.Height = client_rect.Height;
            }
            else
            {
                Vector3 pos = transform.position;
                pos.x = client_rect.XMin;
                pos.y = client_rect.YMin;
                transform.localPosition = pos;

                UIRenderer.OriginalRect.Width = client_rect.Width;
            }

            // Applies the length just written into OriginalRect to the renderer.
            UIRenderer.UpdateRect();
        }
    }
}
