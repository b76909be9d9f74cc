/*
 * Turns a touch drag inside a UI element into joystick input. The knob image follows the finger up
 * to a maximum radius, and the offset becomes an analog vector with each axis in -1..1. Beyond a
 * dead zone, the offset also sets direction flags. Down and Pressed messages move the knob, while
 * Tap and Up return it to the centre and clear the input. Each update goes first to the optional
 * callback and then into VirtualInput signals, so both consumers get the same analog and direction
 * values.
 */
using System;
using UnityEngine;
using Shared.Data;
using SharedEngine.Input;

namespace SharedEngine.UI
{
	[AddComponentMenu("")]
	[RequireComponent(typeof(PD_TouchableUI))]
	public sealed class PD_JoyStickBox : PD_UIElement
	{
		#region Data member
		public PD_JoyStickCallback Callback{ set{ m_callback = value;}}
		
		//조이패드 형태의 이미지
		public PD_ImageBox m_controlImageBox;
		/// <summary>
		/// Radius that limits the knob's travel and also scales the analog output, so a drag of
		/// this length reads as 1 on that axis.
		/// </summary>
		public float m_maxDragDistance; //이동 최대거리
		/// <summary>
		/// Dead zone: for a shorter drag no direction flags are set, but the analog vector is still
		/// updated.
		/// </summary>
		public float m_ignoreDistance; //무시 최대거리
		
		
		/// <summary>
		/// SignalCode.Count marks a direction as unbound, and ProcessVirtualInput leaves that
		/// signal untouched.
		/// </summary>
		public SignalCode m_upSignalCode = SignalCode.Count;
		public SignalCode m_downSignalCode = SignalCode.Count;
		public SignalCode m_leftSignalCode = SignalCode.Count;
		public SignalCode m_rightSignalCode = SignalCode.Count;
		/// <summary>
		/// The analog signals have no such sentinel; both are written on every update.
		/// </summary>
		public SignalCode m_analogVertical = SignalCode.Vertical1;
		public SignalCode m_analogHorizontal;
		
		/// <summary>
		/// Cosine thresholds against the up and right axes. With 0.5, a direction within 60 degrees
		/// of an axis counts, so a diagonal drag can set two flags at once.
		/// </summary>
		public float m_verticalCos = 0.5f;
		public float m_horizontalCos = 0.5f;
		/// <summary>
		/// Horizontal goes in x and vertical in z, which is how ProcessVirtualInput reads it.
		/// </summary>
		private Vector3 m_analog = Vector3.zero;
		
		
		private PD_JoyPad m_pad;
		private Vector2 m_originalPos = Vector2.zero;
		
		private PD_JoyStickCallback m_callback;

        private bool m_isEnableJoyStick = true;
		#endregion Data member
		#region Property
		/// <summary>
		/// Write-once: a second assignment is ignored. The image becomes a child, so AddChild
		/// parents, positions and generates it.
		/// </summary>
		public PD_ImageBox ControlImage
		{
			set
			{
				if(null != m_controlImageBox)
				{
					return;
				}
				
				m_controlImageBox = value;
				AddChild(m_controlImageBox);
			}
		}
		#endregion Property
		#region Function
		override internal void ReleaseDataBinder()
		{
			m_dataBinder = null;
		}
		/// <summary>
		/// Records the knob's resting world position, used as the drag origin. If the image is only
		/// supplied later through ControlImage, the origin stays at zero.
		/// </summary>
		override internal void OnPostAwake()
		{
			if(null != m_controlImageBox)
			{
				m_originalPos = m_controlImageBox.transform.position;
			}
		}
		override internal void OnPostStart()
		{
		}
		/// <summary>
		/// Every touch message is consumed so it does not bubble to the parent. The base handler
		/// still runs afterwards for sound and scrolling.
		/// </summary>
		override internal void OnProcessMessage(PD_UIMessage message)
		{
			switch(message.Type)
			{
			case PD_UIMessageType.Down:
			{
				SetTransition("Down");
				MoveControl(message);
				message.Consume();
			}
			break;
			
			case PD_UIMessageType.Pressed:
			{
				MoveControl(message);
				message.Consume();
			}
			break;
			
			case PD_UIMessageType.Tap:
			{
				StopMove();
				SetTransition("Tap");
				message.Consume();
			}
			break;
			
			case PD_UIMessageType.Up:
			{
				StopMove();
				SetTransition("Up");
				message.Consume();
			}
			break;
			
			}
			
			base.OnProcessMessage(message);
		}
		
		private void MoveControl(PD_UIMessage message)
		{
            if (!m_isEnableJoyStick)
                return;
            
			TouchInfo touchInfo = message.TouchInfo;
			
			Vector2 currentPos = touchInfo.CurrentPos;
			Vector2 movedPos = currentPos - m_originalPos;
			// Equals currentPos; the clamp below pulls it back toward the origin.
			Vector2 dragPos = m_originalPos + movedPos;  //이동된 Position
			
			float distance = Vector2.Distance(m_originalPos , dragPos);
			
			if(distance > m_maxDragDistance) //움직일 수 있는 최대 거리
			{
				// Example: origin (0,0), max 100, finger at (300,400): distance 500, so the knob
				// lands at (60,80).
				dragPos = Vector2.MoveTowards(m_originalPos, dragPos, m_maxDragDistance);
			}

            dragPos.x = dragPos.x * m_controlImageBox.transform.lossyScale.x;
            dragPos.y = dragPos.y * m_controlImageBox.transform.lossyScale.y;
			m_controlImageBox.transform.position = dragPos;

			Vector3 pos = m_controlImageBox.transform.localPosition;
			pos.z = 0f;
			m_controlImageBox.transform.localPosition = pos;
			
			// The analog value comes from the unclamped offset divided by the radius, then clamped
			// per axis. The (300,400) drag above gives x 1 and z 1, not 0.6 and 0.8.
			m_analog.x = Mathf.Clamp(movedPos.x / m_maxDragDistance, -1.0f, 1.0f);
			m_analog.z = Mathf.Clamp(movedPos.y / m_maxDragDistance, -1.0f, 1.0f);
			
			m_pad = PD_JoyPad.None;
			
			if (m_ignoreDistance <= distance)
			{
				float dot = Vector3.Dot(new Vector2(0,1), movedPos);
				// Dividing the dot product by the drag length gives the cosine to the up axis.
				// Offset (30,40) gives 40/50 = 0.8, above 0.5, so Up is set; the right axis gives
				// 30/50 = 0.6, so Right is set too.
				float cos = dot / Vector2.Distance(m_originalPos, currentPos);

				if( cos > m_verticalCos )
				{
					m_pad |= PD_JoyPad.Up;
				}
				else if( cos < -m_verticalCos )
				{
					m_pad |= PD_JoyPad.Down;
				}

				dot = Vector3.Dot(new Vector3(1,0,0), movedPos);
				cos = dot / Vector2.Distance(m_originalPos,currentPos);

				if(cos > m_horizontalCos)
				{
					m_pad |= PD_JoyPad.Right;
				}
				else if(cos < -m_horizontalCos)
				{
					m_pad |= PD_JoyPad.Left;
				}
			}
			
			ProcessInput();
		}
		
		/// <summary>
		/// Recentres the knob at the middle of this element's rect in local space and publishes
		/// zero input, which releases each bound direction signal.
		/// </summary>
		public void StopMove()
		{
			m_controlImageBox.transform.localPosition = new Vector2(m_rect.Width / 2, m_rect.Height / 2);
			
			m_pad = PD_JoyPad.None;
			m_analog = Vector2.zero;
			
			ProcessInput();
		}
		
		private void ProcessInput()
		{
			if(null != m_callback)
			{
				m_callback(m_analog, m_pad);
			}
			
			ProcessVirtualInput();
		}
		
		/// <summary>
		/// Each bound direction signal is set Down while its flag is present and Up otherwise, so a
		/// release needs no separate event.
		/// </summary>
		private void ProcessVirtualInput()
		{
			if(SignalCode.Count != m_leftSignalCode)
			{
				SignalState state = (m_pad & PD_JoyPad.Left) != 0 ? SignalState.Down : SignalState.Up;
				VirtualInput.virtualSignals[(byte)m_leftSignalCode].CurrentState = state;
			}
			
			if(SignalCode.Count != m_rightSignalCode)
			{
				SignalState state = (m_pad & PD_JoyPad.Right) != 0 ? SignalState.Down : SignalState.Up;
				VirtualInput.virtualSignals[(byte)m_rightSignalCode].CurrentState = state;
			}
			
			if(SignalCode.Count != m_upSignalCode)
			{
				SignalState state = (m_pad & PD_JoyPad.Up) != 0 ? SignalState.Down : SignalState.Up;
				VirtualInput.virtualSignals[(byte)m_upSignalCode].CurrentState = state;
			}
			
			if(SignalCode.Count != m_downSignalCode)
			{
				SignalState state = (m_pad & PD_JoyPad.Down) != 0 ? SignalState.Down : SignalState.Up;
				VirtualInput.virtualSignals[(byte)m_downSignalCode].CurrentState = state;
			}
			
			VirtualInput.virtualSignals[(byte)m_analogVertical].CurrentValue = m_analog.z;
			VirtualInput.virtualSignals[(byte)m_analogHorizontal].CurrentValue = m_analog.x;
		}
		
		
		#endregion Function
	}
}
