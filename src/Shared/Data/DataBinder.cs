/*
 * DataBinder is a string-keyed map of DataDelegator<T> entries that gives typed get and set access
 * to values held elsewhere. DataBinderList is a list of binders wrapped in a DataSource, so
 * observers can be told when the list changes. Get<T> and Set<T> resolve a name to a delegator of
 * exactly type T and go through its getter and setter; the binder itself stores no values.
 * DataBinderList edits its list in place and calls the delegator's Notify only when isNotify is
 * true.
 */
using System;
using System.Collections.Generic;

namespace Shared.Data
{
    public class DataBinderList
    {
        public DataBinderList()
        {
            // The list created here is kept for the object's lifetime; every member edits it in
            // place rather than assigning Data.
            m_datas = new DataSource<List<DataBinder>>(new List<DataBinder>());
        }
        public DataBinderList(string name)
        {
            m_datas = new DataSource<List<DataBinder>>(new List<DataBinder>(), name);
        }
        /// <summary>
        /// Exposes the list as a one-entry binder keyed by the name passed to the constructor.
        /// </summary>
        public DataBinder SelfDataBinder
        {
            get
            {
                return m_datas.SelfDataBinder;
            }
        }
        public DataDelegator<List<DataBinder>> Delegator
        {
            get
            {
                return m_datas.Delegator;
            }
        }
        public List<DataBinder> DataBinders
        {
            get
            {
                return m_datas.Data;
            }
        }
        public int Count { get { return m_datas.Data.Count; } }

        public void AddData(DataBinder data, bool isNotify = false)
        {
            m_datas.Data.Add(data);
            if (isNotify) m_datas.Delegator.Notify();
        }
        /// <summary>
        /// Returns the index the binder had before removal, or -1 when it is absent, in which case
        /// nothing changes and no notification is sent.
        /// </summary>
        public int RemoveData(DataBinder data, bool isNotify = false)
        {
            int index = m_datas.Data.IndexOf(data);
            if (-1 != index)
            {
                m_datas.Data.Remove(data);

                if (isNotify) m_datas.Delegator.Notify();
            }
            return index;
        }
        public void InsertData(int idx, DataBinder data, bool isNotify = false)
        {
            // An index below zero or past the end appends instead. Example: with 3 items, idx 3
            // inserts at the end through Insert, while idx 4 or -1 goes through AddData.
            if (0 > idx || m_datas.Data.Count < idx)
            {
                AddData(data, isNotify);
                return;
            }

            m_datas.Data.Insert(idx, data);

            if (isNotify) m_datas.Delegator.Notify();
        }

        /// <summary>
        /// Only ever shrinks the list. With Count 5 and size 2, RemoveRange(2, 3) keeps the first
        /// two. A size at or above Count does nothing, and this method never notifies.
        /// </summary>
        public void Resize(int size)
        {
            if (m_datas.Data.Count <= size)
                return;
            int rangeSize = m_datas.Data.Count - size;
            m_datas.Data.RemoveRange(size, rangeSize);
        }

        public void Clear(bool isNotify = false)
        {
            m_datas.Data.Clear();

            if (isNotify) m_datas.Delegator.Notify();
        }

        public void Sort(Comparison<DataBinder> comparison, bool isNotify = false)
        {
            m_datas.Data.Sort(comparison);

            if (isNotify) m_datas.Delegator.Notify();
        }

        /// <summary>
        /// Returns the first binder whose named property, read as T, is non-null and Equals value,
        /// or null when none matches. Get&lt;T&gt; yields default(T) for a missing or differently
        /// typed entry, so for value types such a binder matches when value is the default.
        /// </summary>
        public DataBinder FindData<T>(string propertyName, T value)
        {
            DataBinder data = m_datas.Data.Find(
                (DataBinder rhs) => { T v = rhs.Get<T>(propertyName); return null != v && v.Equals(value); });
            return data;
        }

        public void DoForeach(System.Action<DataBinder> delegator)
        {
            m_datas.Data.ForEach(
                (DataBinder rhs) => delegator(rhs));
        }

        public void Notify()
        {
            m_datas.Delegator.Notify();
        }

        /// <summary>
        /// Appends the same binder references rather than copies, so both lists share binders; dest
        /// is cleared first by default, and nothing is notified.
        /// </summary>
        public void CopyDataBinder(DataBinderList dest, bool isDestClear = true)
        {
            if (isDestClear)
            {
                dest.Clear();
            }

            dest.m_datas.Data.AddRange(m_datas.Data);
        }
        /// <summary>
        /// Always clears dest, then copies startIdx onward, trimming count to what remains: with 10
        /// binders, startIdx 8 and count 5 copy two. A non-positive count leaves dest empty, and
        /// exceptions from GetRange are caught and logged, not rethrown.
        /// </summary>
        public void CopyDataBinder(DataBinderList dest, int startIdx, int count)
        {
            try
            {
                dest.m_datas.Data.Clear();

                if (m_datas.Data.Count < startIdx + count)
                {
                    count = m_datas.Data.Count - startIdx;
                }

                if (0 >= count)
                    return;

                Shared.UnityDebug.Log.Info("Count : " + count);
                dest.m_datas.Data.AddRange(m_datas.Data.GetRange(startIdx, count));
            }
            catch
            {
                Shared.UnityDebug.Log.Info(string.Format("Start Idx {0} Count {1} Src DataCount : {2}", startIdx, count, m_datas.Data.Count));
            }
        }

        DataSource<List<DataBinder>> m_datas;
    }

    public delegate void DataWatcher(object arg);
    public class DataBinder
    {
        Dictionary<string, object> m_dataMap = new Dictionary<string, object>();
        DataSource<DataBinder> m_self;
        /// <summary>
        /// Lazily wraps this binder in its own DataSource so observers can watch the binder object
        /// itself; later calls return the same delegator.
        /// </summary>
        public DataDelegator<DataBinder> SelfDelegator
        {
            get
            {
                if (null == m_self)
                {
                    m_self = new DataSource<DataBinder>(this);
                }
                return m_self.Delegator;
            }
        }

        public bool IsContains(string name)
        {
            return m_dataMap.ContainsKey(name);
        }

        /// <summary>
        /// Merges src's entries into this map, overwriting keys with the same name and keeping keys
        /// that only this binder has. Delegators are shared by reference, so a Set on either binder
        /// writes through the same setter.
        /// </summary>
        public void Copy(DataBinder src)
        {
            foreach (KeyValuePair<string, object> kvp in src.m_dataMap)
            {
                if (m_dataMap.ContainsKey(kvp.Key))
                {
                    m_dataMap[kvp.Key] = kvp.Value;
                }
                else
                {
                    m_dataMap.Add(kvp.Key, kvp.Value);
                }
            }
        }

        /// <summary>
        /// Writes through the delegator's SetData, which may skip an unchanged value and otherwise
        /// notifies that delegator's observers.
        /// </summary>
        public void Set<T>(string name, T value)
        {
            DataDelegator<T> observer = GetDelegator<T>(name);
            Shared.UnityDebug.Log.Error(null != observer, "DataBinder.Set(name, value) : Name{0}에 해당하는 Data없음", name);
            observer.SetData(value);
        }
        /// <summary>
        /// Returns default(T) when the name is absent or is stored under another type; the type
        /// must match exactly, so an entry added as DataDelegator&lt;int&gt; is not found by
        /// Get&lt;long&gt;.
        /// </summary>
        public T Get<T>(string name)
        {
            DataDelegator<T> observer = GetDelegator<T>(name);
            if (null != observer)
                return observer.GetData();
            return default(T);
        }
        /// <summary>
        /// Untyped read that returns the map value itself, such as a DataDelegator object, not the
        /// data behind it.
        /// </summary>
        public object Get(string name)
        {
            if (!m_dataMap.ContainsKey(name))
            {
                return null;
            }

            return m_dataMap[name];
        }

        /// <summary>
        /// Replaces any existing entry with this name, whatever type it held.
        /// </summary>
        public void SetDelegator<T>(string name, DataDelegator<T> dataDelegator)
        {
            if (m_dataMap.ContainsKey(name))
            {
                m_dataMap[name] = dataDelegator;
            }
            else
            {
                m_dataMap.Add(name, dataDelegator);
            }
        }

        /// <summary>
        /// The is check lets entries of another type give null instead of throwing a cast
        /// exception.
        /// </summary>
        public DataDelegator<T> GetDelegator<T>(string name)
        {
            if (!m_dataMap.ContainsKey(name))
            {
                return null;
            }

            if (m_dataMap[name] is DataDelegator<T>)
            {
                return (DataDelegator<T>)m_dataMap[name];
            }

            return null;
        }

        /// <summary>
        /// Removing a name that is not present does nothing.
        /// </summary>
        public void RemoveDelegator(string name)
        {
            if (!m_dataMap.ContainsKey(name))
            {
                return;
            }

            m_dataMap.Remove(name);
        }

        /// <summary>
        /// Logs each value's ToString; DataDelegator does not override it, so a delegator prints
        /// its type name rather than the data it wraps.
        /// </summary>
        public void LogSelf()
        {
            foreach (KeyValuePair<string, object> kvp in m_dataMap)
            {
                Shared.UnityDebug.Log.Info(string.Format("Key : {0} Value : {1}", kvp.Key, kvp.Value));
            }
        }
    }
}
