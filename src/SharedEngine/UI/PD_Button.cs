/*
 * Button element that answers touch messages with named transitions and fires its callbacks on
 * Down or on Tap, as chosen by m_invokeType. Binding a DataBinder looks for a delegator under the
 * GameObject's name. If one is found, its observer pushes data to the child elements; otherwise
 * the binder itself goes to the children. Invoke passes the item data or the binder to the
 * callbacks and can raise a virtual input signal. For Down buttons, Up lowers that signal again.
 * Each message is passed on to the base class after handling.
 */
using System;
using UnityEngine;
using Shared.Data;
using Shared.Helper;
using SharedEngine.Input;

namespace SharedEngine.UI
{
    [AddComponentMenu("")]
	[RequireComponent(typeof(PD_TouchableUI))]
    public class PD_Button : PD_UIElement
    {
		public enum InvokeType
		{
			Down,
			Tap
		}

        public InvokeType m_invokeType;
		/// <summary>
		/// Count means no signal; any other value indexes VirtualInput.virtualSignals.
		/// </summary>
		public SignalCode m_signalCode = SignalCode.Count;

        private PD_ButtonCallback m_btnCallback;
        /// <summary>
        /// Delegator found by this.name; null when the binder has none under that name.
        /// </summary>
        private DataDelegator<DataBinder> m_itemData;

        public override DataBinder DataBinder
        {
            set
            {
                // Assigning the same binder is a no-op; a different one releases the old binding
                // first so no stale observer stays registered.
                if (value == m_dataBinder)
                    return;

                // Releasing also clears the children's binder, so assigning null leaves the
                // children unbound.
                ReleaseDataBinder();

                if (null == value)
                    return;

                m_dataBinder = value;
                m_itemData = m_dataBinder.GetDelegator<DataBinder>(this.name);
                if (null != m_itemData)
                {
                    m_itemData.AddObserver(SetItemData, true);
                }
                else
                {
                    // Without a named delegator, the whole binder is handed to the children.
                    SetItemData(m_dataBinder);
                }
            }
        }

        public PD_ButtonCallback ButtonCallback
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

        internal override void ReleaseDataBinder()
        {
            if (null != m_itemData)
            {
                m_itemData.RemoveObserver(SetItemData);
                m_itemData = null;
            }
            // The children are unbound as well, mirroring how binding passes data down to them.
            m_dataBinder = null;
            SetDataBinderOfChildren(null);
        }

        internal override void OnPostAwake()
        {
            //void
        }

        internal override void OnPostStart()
        {
            //void
        }

        internal override void OnProcessMessage(PD_UIMessage message)
        {
            // Every message is logged with the button name and message type.
            Debug.Log("Name : " + this.name + " Message : " + message.Type);

            switch (message.Type)
            {
                case PD_UIMessageType.Down:
                    {
                        message.Consume();
                        SetTransition("Down");

						// Both Down and Tap always show their transition; the callback fires only
						// on the type chosen by m_invokeType.
						if (InvokeType.Down == m_invokeType)
							Invoke();

                    }
                    break;
                case PD_UIMessageType.Tap:
                    {
                        message.Consume();
                        SetTransition("Tap");

						if (InvokeType.Tap == m_invokeType)
							Invoke();
						
                    }
                    break;
                case PD_UIMessageType.DragEnd:
					{
	                    message.Consume();
	                    SetTransition("Cancel");
					}
					break;				
                case PD_UIMessageType.Up:
                    {
                        message.Consume();
						SetTransition("Cancel");
						// For Down buttons, Up lowers the signal that Down raised; a Tap button's
						// signal is left active.
						if (InvokeType.Down == m_invokeType)
						{
							SetTransition("Cancel");
							CancelToInvoke();
						}
                    }
                    break;
                  
            }

            // The base class receives every message, consumed or not.
            base.OnProcessMessage(message);
        }

        public void AddButtonCallback(PD_ButtonCallback value)
        {
            // The first callback is assigned directly; later ones are added only if not already in
            // the invocation list.
            if (null == m_btnCallback)
            {
                m_btnCallback = value;
                return;
            }

            Delegate[] delegateList = m_btnCallback.GetInvocationList();
            foreach (Delegate item in delegateList)
            {
                // Delegate equality compares target and method, so adding the same instance method
                // twice keeps one entry.
                if (item == value)
                {
                    return;
                }
            }

            m_btnCallback += value;
        }

        private void SetDataBinderOfChildren(DataBinder dataBinder)
        {
            foreach (PD_UIElement child in m_children)
            {
                child.DataBinder = dataBinder;
            }
        }

        private bool SetItemData(DataBinder dataBinder)
        {
            SetDataBinderOfChildren(dataBinder);
            return true;
        }
		
		private void Invoke()
		{
			// The do/while(false) lets a disabled button break out before either the callback or
			// the signal.
			do
			{
				if (false == IsEnable)
					break;
				
				if (null != m_btnCallback)
					m_btnCallback(this, (null == m_itemData) ? m_dataBinder : m_itemData.GetData());

				// 튜토리얼이 시작된 후, 튜토리얼에서 요구하는 버튼의 이벤트가 발생하다!
				if (m_signalCode != SignalCode.Count)
				{
					VirtualInput.virtualSignals[(byte)m_signalCode].CurrentState = SignalState.Active;
				}
						
			} while (false);			
		}
		
		private void CancelToInvoke()
		{
			// 튜토리얼이 시작된 후, 튜토리얼에서 요구하는 버튼의 이벤트가 발생하다!
			if (m_signalCode != SignalCode.Count)
			{
				// Lowers the signal that Invoke set Active.
				VirtualInput.virtualSignals[(byte)m_signalCode].CurrentState = SignalState.UnActive;
			}
		}
    }
}
