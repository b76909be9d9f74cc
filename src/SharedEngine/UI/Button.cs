/*
 * A touchable UI element that turns Down, Tap, DragEnd and Up messages into state transitions,
 * button callbacks and virtual input signals. Assigning a DataBinder drops the previous binding
 * and looks up a delegator named after the game object, falling back to the binder's self
 * delegator. Its data is handed to the children, and the item data is observed so that its "Icon"
 * image compositor keeps driving the renderer. A Down records the time, so the Tap that follows
 * can choose between the charge signal and a normal invoke. Each message then goes on to the base
 * handler for focus, scrolling and the message callback.
 */
using System;
using UnityEngine;
using Shared.Data;
using SharedEngine.Input;
using SharedEngine.States;

namespace SharedEngine.UI
{

	[AddComponentMenu("")]
	[RequireComponent(typeof(TouchableUI))]
	public class Button : UIElement
    {
        public enum InvokeType
        {
            Down = 0,
            Tap
        };

        /// <summary>
        /// Down invokes as soon as the press arrives. Tap invokes on release, provided the finger
        /// moved less than 25 units.
        /// </summary>
        public InvokeType m_invokeType = InvokeType.Tap;
        /// <summary>
        /// SignalCode.Count means no signal. Any other value is used as an index into
        /// VirtualInput.virtualSignals.
        /// </summary>
        public SignalCode m_signalCode = SignalCode.Count;
		/// <summary>
		/// Zero turns the charge path off. Otherwise a Tap at least this many seconds after its
		/// Down sets m_chargeSignalCode instead of invoking.
		/// </summary>
		public float m_chargeTime = 0f;
        public SignalCode m_chargeSignalCode = SignalCode.Count;

		private ButtonCallback m_btnCallback;

        float m_chargeStartTime;

        override public DataBinder DataBinder
		{
			set
			{
				// Assigning the same binder again returns early, so the observers are not removed
				// and added back.
				if(value == m_dataBinder)
					return;

				ReleaseDataBinder();
				
				// Null only releases the binding and clears the children's binders.
				if(null == value)
				{
					SetDataBinderOfChildren(null);
					return;
				}

				m_dataBinder = value;

				m_itemData = m_dataBinder.GetDelegator<DataBinder>(name);
				if(null == m_itemData)
					m_itemData = m_dataBinder.SelfDelegator;

				SetDataBinderOfChildren(m_itemData.GetData());

				if(null != m_itemData)
					m_itemData.AddObserver(SetItemData, true);
			}
		}

		DataDelegator<DataBinder> m_itemData = null;
		DataDelegator<ImageCompositor> m_icon = null;

		void SetDataBinderOfChildren(DataBinder dataBinder)
		{
			foreach(UIElement visit in m_children)
				visit.DataBinder = dataBinder;
		}

		/// <summary>
		/// Observer for the item data. It moves the renderer's icon from the old compositor to the
		/// new one and clears the image when the data becomes null.
		/// </summary>
		bool SetItemData(DataBinder dataBinder)
		{
			// The old icon observer is removed first, so the renderer never follows two
			// compositors at once.
			if(null != m_icon)
			{
				m_icon.RemoveObserver(UIRenderer.ChangeImageCompositor);
				m_icon = null;
			}

			if(null == dataBinder)
				UIRenderer.ChangeImageCompositor(null);
			else
			{
				m_icon = dataBinder.GetDelegator<ImageCompositor>("Icon");
				if(null != m_icon)
					m_icon.AddObserver(UIRenderer.ChangeImageCompositor, true);
			}

			return true;
		}

		/// <summary>
		/// Detaches both observers. The renderer image is cleared only if an icon was bound.
		/// </summary>
		override internal void ReleaseDataBinder()
		{
			if(null != m_itemData)
			{
				m_itemData.RemoveObserver(SetItemData);
				m_itemData = null;
			}

			if(null != m_icon)
			{
				m_icon.RemoveObserver(UIRenderer.ChangeImageCompositor);
				m_icon = null;
				UIRenderer.ChangeImageCompositor(null);
			}

			m_dataBinder = null;
		}

		/// <summary>
		/// Disabled buttons do nothing. The callback receives the current item data, or null when
		/// nothing is bound, before the signal is raised.
		/// </summary>
		void Invoke()
		{
			if(false == IsEnable)
				return;

			DataBinder dataBinder = null;
			if(null != m_itemData)
				dataBinder = m_itemData.GetData();
			
			if(null != m_btnCallback)
				m_btnCallback(this, dataBinder);

			if(SignalCode.Count != m_signalCode)
				VirtualInput.virtualSignals[(byte)m_signalCode].CurrentState = SignalState.Active;
		}

		/// <summary>
		/// Lets a Down-type button keep its signal Active only while it is pressed.
		/// </summary>
		void CancelToInvoke()
		{
			if(SignalCode.Count != m_signalCode)
				VirtualInput.virtualSignals[(byte)m_signalCode].CurrentState = SignalState.UnActive;
		}

        override internal void OnPostStart()
        {
        }


		override internal void OnPostAwake()
		{
		}

		override internal void OnProcessMessage(Message message)
		{
			switch(message.Type)
            {
                case MessageType.Down:
                    message.Consume();
                    SetTransition("Down");
                    m_chargeStartTime = Time.time;
                    if (InvokeType.Down == m_invokeType)
					    Invoke();
                    break;
				case MessageType.Tap:
                    message.Consume();

					// For example, BeginPos (100,100) and CurrentPos (110,120) give a length of
					// about 22.4, which is under 25, so the press still counts as a tap.
					Vector3 dragAmount = message.TouchInfo.BeginPos - message.TouchInfo.CurrentPos;
                    float chargeTime = Time.time - m_chargeStartTime;

                    // The charge check comes first and ignores both the invoke type and the drag.
                    // With m_chargeTime 1.5, a Down at 10.0 and a Tap at 11.8 gives 1.8, so only
                    // the charge signal fires, with no "Tap" transition.
                    if (0f != m_chargeTime && chargeTime >= m_chargeTime && SignalCode.Count != m_chargeSignalCode)
                    {
                        VirtualInput.virtualSignals[(byte)m_chargeSignalCode].CurrentState = SignalState.Active;
                    }
                    else if (InvokeType.Tap == m_invokeType && dragAmount.magnitude < 25f)
                    {
                        SetTransition("Tap");
                        Invoke();
                    }
					break;
				case MessageType.DragEnd:
                    message.Consume();
					SetTransition("Cancel");
					break;
				// Up is not consumed, so after this it also bubbles to the owners.
				case MessageType.Up:
                    if (InvokeType.Down == m_invokeType)
					{
						SetTransition("Cancel");
						CancelToInvoke();
					}
					break;
			}

			base.OnProcessMessage(message);
		}

        override internal void OnNotifyState(ObserveStateInfo observedStateInfo)
        {
        }

		/// <summary>
		/// Runs any pending clip, then disables the component so LateUpdate stops until RequestClip
		/// enables it again.
		/// </summary>
		override internal void OnLateUpdate()
        {
			ExecuteClip();
			enabled = false;
        }

		public ButtonCallback ButtonCallback
		{
			get
			{
				return m_btnCallback;
			}
			set
			{
				m_btnCallback = value;
			}
		}

		/// <summary>
		/// Adds a delegate unless an equal one is already in the invocation list. The
		/// ButtonCallback setter, by contrast, replaces every delegate.
		/// </summary>
		public void AddButtonCallback(ButtonCallback value)
		{
			if(null == m_btnCallback)
			{
				m_btnCallback = value;
				return;
			}

			Delegate[] delegateList = m_btnCallback.GetInvocationList();
			foreach(Delegate visit in delegateList)
			{
				if(visit == (Delegate)value)
					return;
			}

			m_btnCallback += value;
		}
	}
}
