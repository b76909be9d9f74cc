/*
 * Routes a data binder to the canvas's exposed child elements. If the binder has a delegator under
 * the canvas's name, the canvas observes it and pushes each binder it reports to the children
 * through SetDatas. Otherwise the children get a sub-binder stored under that name, or the binder
 * itself. Releasing unsubscribes and clears every child by passing null. Each late update runs the
 * clip and then disables the component.
 */
using UnityEngine;
using Shared.Data;
using System.Collections.Generic;
using Shared.UnityDebug;
using SharedEngine.States;

namespace SharedEngine.UI
{
    [AddComponentMenu("")]
    public sealed class Canvas : UIElement
    {
        public bool m_isConsumeInput = false;
        public List<UIElement> m_exposedUIList = new List<UIElement>();
        private DataDelegator<DataBinder> m_dataBinderDelegator = null;
        public List<UIElement> ExposedList { get { return m_exposedUIList; } }

        public override DataBinder DataBinder
        {
            set
            {
                // Reassigning the current binder returns early, so children are not cleared and
                // rebound.
                if(value == m_dataBinder)
                    return;

                // The old delegator subscription is removed and children are cleared before the
                // new binder is stored, so no stale observer stays attached.
                ReleaseDataBinder();

                m_dataBinder = value;
                if(null == m_dataBinder)
                    return;

                m_dataBinderDelegator = m_dataBinder.GetDelegator<DataBinder>(name);
                if (null != m_dataBinderDelegator)
                {
                    m_dataBinderDelegator.AddObserver(SetDatas, true);
                    return;
                }

                // When there is no delegator, a sub-binder stored under the canvas name is used,
                // else the whole binder.
                DataBinder _databinder = m_dataBinder.Get<DataBinder>(name);
                if (null == _databinder)
                    _databinder = m_dataBinder;

                foreach (var ui_element in m_exposedUIList)
                {
                    Log.Error((null != ui_element), string.Format("{0}의 ExposedUIList Error!!!!", name));
                    ui_element.DataBinder = _databinder;
                }
            }
        }

        internal override void OnNotifyState(ObserveStateInfo observedStateInfo)
        {
        }

        internal override void ReleaseDataBinder()
        {
            if(null != m_dataBinderDelegator)
            {
                m_dataBinderDelegator.RemoveObserver(SetDatas);
                m_dataBinderDelegator = null;
            }
            // Passing null sets every exposed element's binder to null.
            SetDatas(null);
            m_dataBinder = null;
        }

        internal override void OnProcessMessage(Message message)
        {
            if (m_isConsumeInput)
            {
                // The message is consumed before base handling, so the flag decides this for every
                // message.
                message.Consume();
            }
            base.OnProcessMessage(message);
        }

        bool SetActiveSelf(bool isActive)
        {
            IsActive = isActive;
            return true;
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
            // Disabling stops further late updates, so the clip runs once per enable.
            enabled = false;
        }

        bool SetDatas(DataBinder dataBinder)
        {
            try
            {
                foreach (var ui_element in m_exposedUIList)
                {
                    ui_element.DataBinder = dataBinder;
                }
            }
            catch
            {
                // An exception stops the loop part-way, leaving later elements with their earlier
                // binder, and Debug.Break pauses the editor.
                Debug.Log("ExposedList Error : " + name);
                Debug.Break();
            }
            return true;
        }
    }
}
