/*
 * A touchable UI element that shows a checked or unchecked state through a child image box and
 * keeps it in step with a bool fetched from a data binder under the element's name. Assigning a
 * binder reads the value and starts the matching "Checked" or "Unchecked" transition. A tap plays
 * "Toggle" and writes back the inverted value. The image box must be set before a binder is
 * assigned or a tap arrives.
 */
using UnityEngine;
using System;
using SharedEngine.States;
using Shared.Data;

namespace SharedEngine.UI
{
	
	[AddComponentMenu("")]
	[RequireComponent(typeof(TouchableUI))]
	public sealed class CheckBox : UIElement
	{
		public ImageBox m_checkImageBox;

		DataDelegator<bool> m_isChecked;

		public ImageBox CheckImageBox
		{
			get
			{
				return m_checkImageBox;
			}
			set
			{
				// Only the first assignment takes effect; later ones are ignored.
				if(null != m_checkImageBox)
				{
					return;
				}
				m_checkImageBox = value;
				AddChild(m_checkImageBox);
			}
		}

		public override DataBinder DataBinder
		{
			set
			{
				if(m_dataBinder == value)
				{
					return;
				}
				ReleaseDataBinder();
				if(value == null)
				{
					return;
				}
				m_dataBinder = value;
				m_isChecked = null;
				
				m_isChecked = m_dataBinder.GetDelegator<bool>(name);
				
				bool isChecked = m_isChecked.GetData();
				if(isChecked)
				{
					m_checkImageBox.StateManager.ReserveStartTransition("Checked");					
					m_checkImageBox.StateManager.SetTransition("Checked");
				}
				else
				{
					m_checkImageBox.StateManager.ReserveStartTransition("Unchecked");
					m_checkImageBox.StateManager.SetTransition("Unchecked");
				}
			}
		}

		internal override void OnNotifyState(ObserveStateInfo observedStateInfo)
		{
		}

		internal override void ReleaseDataBinder()
		{
			m_dataBinder = null;
			m_isChecked = null;
		}

		internal override void OnProcessMessage(Message message)
		{
			MessageType messageType = message.Type;
			switch(messageType)
			{
				case MessageType.Tap:
					Toggle();
				message.Consume();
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
			ExecuteClip();
			
			// The component disables itself after running the clip once, so later frames skip this
			// until it is re-enabled.
			enabled = false;
		}

		public bool IsChecked()
		{
			return m_isChecked.GetData();
		}
		#region LOGIC
		void Toggle()
		{
			m_checkImageBox.StateManager.SetTransition("Toggle");
			// With no binder, a tap still animates but stores no value.
			if(m_isChecked == null)
			{
				return;
			}
			bool ischecked = m_isChecked.GetData();
			m_isChecked.SetData(!ischecked, true);
		}
		#endregion
	}
	
}
