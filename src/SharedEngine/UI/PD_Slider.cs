/*
 * Slider whose draggable bar image maps its position along a track to a weight. On awake the track
 * runs from 0 to the element's width or height, depending on the scroll type. Down and Pressed
 * messages on the bar move it by the touch delta, clamp it to the track and recompute the weight.
 * When a float delegator is bound, the weight is sent to it and the observer SetWeight places the
 * bar; otherwise the clamped position is applied directly. SetNewPos fires the callback and
 * requests clipping only when the position really changes.
 */
using System;
using UnityEngine;
using Shared.Data;
using SharedEngine.Input;
using Shared.Helper;

namespace SharedEngine.UI
{
    [AddComponentMenu("")]
    public class PD_Slider : PD_UIElement
    {
        public PD_UIElement m_barImage;

        /// <summary>
        /// Bar offset divided by (track length minus bar length): 0 with the bar at m_min and 1
        /// with its far end at m_max.
        /// </summary>
        private float m_weight;
        private DataDelegator<float> m_weightDelegator;
        private PD_SliderCallback m_sliderCallback;
		/// <summary>
		/// m_min is always 0; m_max is the track length taken from this element's Rect.
		/// </summary>
		private float m_min;
		private float m_max;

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
                // May be null, in which case the slider works unbound.
                m_weightDelegator = value.GetDelegator<float>(this.name);

                if (null != m_weightDelegator)
                    m_weightDelegator.AddObserver(SetWeight, true);
            }
        }

        public PD_SliderCallback SliderCallback
        {
            set
            {
                m_sliderCallback = value;
            }
        }

        internal override void ReleaseDataBinder()
        {
            if (null != m_weightDelegator)
                m_weightDelegator.RemoveObserver(SetWeight);

            m_weightDelegator = null;
            m_dataBinder = null;
        }

        internal override void OnPostAwake()
        {
            m_min = 0.0f;
			// m_scrollType comes from the base element and picks the axis.
			m_max = (PD_ScrollType.Horizontal == m_scrollType) ? Rect.width : Rect.height;
        }

        internal override void OnPostStart()
        {
            // void
        }

        internal override void OnProcessMessage(PD_UIMessage message)
        {
            // Only messages caused by the bar image are handled; others go straight to the base.
            if (m_barImage == message.CausedUI)
            {
                switch (message.Type)
                {
                    case PD_UIMessageType.Down:
                        Scroll(message.TouchInfo);
                        message.Consume();
                        break;

                    case PD_UIMessageType.Pressed:
                        Scroll(message.TouchInfo);
                        message.Consume();
                        break;

                    // DragEnd, Tap and Up are consumed without moving the bar.
                    case PD_UIMessageType.DragEnd:                        
                        message.Consume();
                        break;

                    case PD_UIMessageType.Tap:
                        message.Consume();
                        break;

					case PD_UIMessageType.Up:
						message.Consume();
						break;
                }
            }

            base.OnProcessMessage(message);            
        }

        private void Scroll(TouchInfo touchInfo)
        {
			Vector3 offset = touchInfo.DeltaPos;
			Vector3 localPos = m_barImage.transform.localPosition;
			switch (m_scrollType)
			{
				case PD_ScrollType.Vertical:
					// The off-axis part of the touch delta is zeroed so the bar moves along one
					// axis only.
					offset.x = 0.0f;
					localPos += offset;
					float maxPosY = localPos.y + m_barImage.Rect.height;
					float minPosY = localPos.y;
					// Example: m_max 200, bar height 40, moved y 170 gives far end 210, pulled
					// back to y 160 and weight 160/160 = 1; y -10 is pushed up to 0 and gives
					// weight 0.
					if (maxPosY > m_max)
					{
						localPos.y -= (maxPosY - m_max);
					}
					else if (minPosY < m_min)
					{
						localPos.y += (m_min - minPosY);
					}
					m_weight = localPos.y / (m_max - m_barImage.Rect.height);
					break;

				case PD_ScrollType.Horizontal:
					offset.y = 0.0f;
					localPos += offset;
					float maxPosX = localPos.x + m_barImage.Rect.width;
					float minPosX = localPos.x;
					if (maxPosX > m_max)
					{
						localPos.x -= (maxPosX - m_max);
					}
					else if (minPosX < m_min)
					{
						localPos.x += (m_min - minPosX);
					}
					m_weight = localPos.x / (m_max - m_barImage.Rect.width);
					break;
			}
			
			// When bound, the bar is not moved here; SetWeight, the observer registered on the
			// delegator, places it from the weight.
			if (null != m_weightDelegator)
            {
                m_weightDelegator.SetData(m_weight, true);
            }
            else
            {
                // When unbound, the clamped position is applied directly.
                SetNewPos(localPos);
            }
        }

        private bool SetWeight(float weight)
        {
            Vector3 newLocalPos = m_barImage.transform.localPosition;
            m_weight = weight;

            switch (m_scrollType)
            {
                case PD_ScrollType.Horizontal:
                    {
                        // Inverse of the mapping in Scroll: weight 0.5, m_max 200 and bar width 40
                        // give x 80.
                        newLocalPos.x = (m_max - m_barImage.Rect.width) * weight;
                    }
                    break;

                case PD_ScrollType.Vertical:
                    {
                        newLocalPos.y = (m_max - m_barImage.Rect.height) * weight;
                    }
                    break;
            }

            SetNewPos(newLocalPos);
            return true;
        }

        private void SetNewPos(Vector3 newPos)
        {
            // An unchanged position fires no callback and requests no clip; the callback sees
            // m_weight before the bar is moved.
            if (newPos != m_barImage.transform.localPosition)
            {
                if (null != m_sliderCallback)
                    m_sliderCallback(this, m_weight);
                
                m_barImage.transform.localPosition = newPos;
                RequestClip();
            }
        }
    }
}
