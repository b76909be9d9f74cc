/*
 * Drag-driven slider: touches on the bar element move it along one axis inside the slider's own
 * rectangle, and the bar's offset becomes a weight from 0 to 1. When a DataBinder supplies a float
 * delegator under the element's name, dragging writes the weight there and SetWeight, its
 * observer, moves the bar; without one, Scroll places the bar itself. SetNewPos fires the callback
 * and requests a clip only when the position actually changes, and OnLateUpdate then runs that
 * clip.
 */
using System;
using Shared.Data;
using SharedEngine.Input;
using SharedEngine.States;
using UnityEngine;

namespace SharedEngine.UI
{
    [AddComponentMenu("")]
    public class Slider : UIElement
    {
        public UIElement m_barImage;
        float m_weight;
        DataDelegator<float> m_weightDelegator;

        SliderCallback m_sliderCallback;
        float m_min;
        float m_max;

        /// <summary>
        /// Setting the same binder again does nothing; any other value first detaches SetWeight
        /// from the old delegator, and null leaves the slider unbound.
        /// </summary>
        public override DataBinder DataBinder
        {
            set
            {
                if (m_dataBinder == value)
                    return;
                ReleaseDataBinder();
                if (null == value)
                    return;

                m_dataBinder = value;
                m_weightDelegator = value.GetDelegator<float>(name);
                if (null != m_weightDelegator)
                    m_weightDelegator.AddObserver(SetWeight, true);
            }
        }

        public SliderCallback SliderCallback
        {
            set { m_sliderCallback = value; }
        }

        internal override void ReleaseDataBinder()
        {
            if (null != m_weightDelegator)
                m_weightDelegator.RemoveObserver(SetWeight);
            m_weightDelegator = null;
            m_dataBinder = null;
        }

        internal override void OnNotifyState(ObserveStateInfo observedStateInfo) { }

        /// <summary>
        /// The track runs from 0 up to the slider's own original width or height along the scroll
        /// axis, and both Scroll and SetWeight measure against it.
        /// </summary>
        internal override void OnPostAwake()
        {
            m_min = 0;
            if (ScrollType.Horizontal == m_scrollType)
                m_max = UIRenderer.OriginalRect.width;
            else
                m_max = UIRenderer.OriginalRect.height;
        }

        internal override void OnPostStart() { }

        /// <summary>
        /// Runs the clip requested by SetNewPos and then disables the component, so the pass does
        /// not repeat on later frames while it stays disabled.
        /// </summary>
        internal override void OnLateUpdate()
        {
            ExecuteClip();
            enabled = false;
        }

        /// <summary>
        /// Only messages caused by the bar are handled: Down and Pressed move it by the touch
        /// delta, the other listed types are only consumed, and every message still goes to the
        /// base handler.
        /// </summary>
        internal override void OnProcessMessage(Message message)
        {
            if (m_barImage == message.CausedUI)
            {
                switch (message.Type)
                {
                    case MessageType.Down:
                        Scroll(message.TouchInfo);
                        message.Consume();
                        break;
                    case MessageType.Pressed:
                        Scroll(message.TouchInfo);
                        message.Consume();
                        break;
                    case MessageType.DragEnd:
                        message.Consume();
                        break;
                    case MessageType.Tap:
                        message.Consume();
                        break;
                    case MessageType.Up:
                        message.Consume();
                        break;
                }
            }

            base.OnProcessMessage(message);
        }

        private void Scroll(TouchInfo touchInfo)
        {
            Vector3 deltaPos = touchInfo.DeltaPos;
            Vector3 newPos = m_barImage.transform.localPosition;
            switch (m_scrollType)
            {
            case ScrollType.Vertical:
                deltaPos.x = 0;
                newPos += deltaPos;

                float maxY = newPos.y + m_barImage.UIRenderer.OriginalRect.height;
                float minY = newPos.y;

                if (maxY > m_max)
                    newPos.y = newPos.y - (maxY - m_max);
                else if (minY < m_min)
                    newPos.y = newPos.y + (m_min - minY);

                m_weight = newPos.y / (m_max - m_barImage.UIRenderer.OriginalRect.height);
                break;
            case ScrollType.Horizontal:
                deltaPos.y = 0;
                newPos += deltaPos;

                // The clamp keeps the bar wholly inside the track; for example, with track 200,
                // bar 40 and newPos.x 180, maxX is 220, so x becomes 180 − 20 = 160.
                float maxX = newPos.x + m_barImage.UIRenderer.OriginalRect.width;
                float minX = newPos.x;

                if (maxX > m_max)
                    newPos.x = newPos.x - (maxX - m_max);
                else if (minX < m_min)
                    newPos.x = newPos.x + (m_min - minX);

                // The weight is the offset divided by the free travel, m_max minus the bar size;
                // with the numbers above, 160 / 160 gives 1.
                m_weight = newPos.x / (m_max - m_barImage.UIRenderer.OriginalRect.width);
                break;
            }

            // With a delegator, the weight is pushed there and the bar moves through SetWeight,
            // which is registered as its observer; otherwise the bar is placed directly.
            if (null != m_weightDelegator)
                m_weightDelegator.SetData(m_weight, true);
            else
                SetNewPos(newPos);
        }

        /// <summary>
        /// Inverse of the weight in Scroll: offset = (m_max − bar size) × weight, so a weight of
        /// 0.5 with track 200 and bar 40 puts the bar at 80. The weight is not clamped here.
        /// </summary>
        bool SetWeight(float weight)
        {
            m_weight = weight;
            Vector3 pos = m_barImage.transform.localPosition;
            switch (m_scrollType)
            {
            case ScrollType.Horizontal:
                pos.x = (m_max - m_barImage.UIRenderer.OriginalRect.width) * weight;
                break;

            case ScrollType.Vertical:
                pos.y = (m_max - m_barImage.UIRenderer.OriginalRect.height) * weight;
                break;
            }
            SetNewPos(pos);
            return true;
        }

        void SetNewPos(Vector3 newPos)
        {
            if (newPos != m_barImage.transform.localPosition)
            {
                // The callback gets m_weight, which both Scroll and SetWeight keep current.
                if (null != m_sliderCallback)
                    m_sliderCallback(this, m_weight);
                m_barImage.transform.localPosition = newPos;
                RequestClip();
            }
        }
    }
}
