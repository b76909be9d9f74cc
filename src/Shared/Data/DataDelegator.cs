/*
 * Wraps a getter and setter for one value together with a multicast list of observer callbacks.
 * SetData writes through the setter, then Notify passes the current value to every observer unless
 * notification is suppressed. Observers are DataSetter<T> delegates whose bool results are
 * ignored, and IsNotify switches notification off for the delegator as a whole.
 */
using System;

namespace Shared.Data
{
    public sealed class DataDelegator<T>
    {
        DataDelegator() { }
        public DataDelegator(DataSetter<T> setter, DataGetter<T> getter)
        {
            m_setter = setter;
            m_getter = getter;
        }

        public bool IsNotify
        {
            get
            {
                return m_isNotify;
            }
            set
            {
                m_isNotify = value;
            }
        }
        public void ResetObserver()
        {
            m_observers = null;
        }
        /// <summary>
        /// A delegate already in the invocation list is ignored, and the method returns before any
        /// initial call. Otherwise the delegate is appended and, when isNotify is true, called at
        /// once with the current value so it starts in sync.
        /// </summary>
        public void AddObserver(DataSetter<T> _observer, bool isNotify = true)
        {
            if (null == m_observers)
                m_observers = _observer;
            else
            {
                Delegate[] delegates = m_observers.GetInvocationList();
                foreach (Delegate observer in delegates)
                {
                    if (observer == _observer) return;
                }
                m_observers += _observer;
            }

            if (isNotify) _observer(m_getter());
        }
        public void RemoveObserver(DataSetter<T> _observer)
        {
            if (null == m_observers)
                return;
            else
                m_observers -= _observer;

        }

        public bool SetData(T data, bool isNotify = true)
        {
            // If the current value is non-default and equals data, the setter is not called,
            // nothing is notified, and false is returned. When the current value is default(T),
            // such as null or 0, the write always goes ahead.
            if (!object.Equals(default(T), m_getter()) && m_getter().Equals(data)) return false;

            bool isSucceed = m_setter(data);
            if (isNotify)
                Notify();

            return isSucceed;
        }
        public T GetData()
        {
            return m_getter();
        }

        public void Notify()
        {
            if (null != m_observers && m_isNotify)
                m_observers(GetData());
        }

        DataSetter<T> m_setter;
        DataGetter<T> m_getter;
        DataSetter<T> m_observers;
        bool m_isNotify = true;
    }
}
