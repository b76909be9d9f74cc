/*
 * DataSources<T> keeps a list of items alongside a parallel list of their DataBinders, held in a
 * DataSource so observers of the binder list can be notified. Add, Remove, Insert, Clear, Resize
 * and the Copy methods update both lists together, keeping item i and binder i in step, while Sort
 * reorders only the binder list. Notifications go out only when isNotify is true or when Notify is
 * called.
 */
using System;
using System.Collections.Generic;
using Shared.UnityDebug;

namespace Shared.Data
{
    public interface IData
    {
        DataBinder DataBinder { get; }
    }

    public class DataSources<T> where T : IData
    {
        public DataSources()
        {
            m_itemsSource = new DataSource<List<DataBinder>>(new List<DataBinder>());
        }
        public DataSources(string name)
        {
            m_itemsSource = new DataSource<List<DataBinder>>(new List<DataBinder>(), name);
        }

        public List<T> Item
        {
            get { return m_items; }
        }
        public DataBinder DataBinder
        {
            get { return m_itemsSource.SelfDataBinder; }
        }
        public DataDelegator<List<DataBinder>> Delegator
        {
            get { return m_itemsSource.Delegator; }
        }
        public int Count { get { return m_items.Count; } }

        /// <summary>
        /// Remove later looks up this same DataBinder reference, so an item's DataBinder property
        /// needs to return the same object each time.
        /// </summary>
        public void Add(T item, bool isNotify = false)
        {
            Log.Error(null != item ,"(DataSources.Add) Item is null. SourceName : {0}", m_itemsSource.Name);
            m_items.Add(item);
            m_itemsSource.Data.Add(item.DataBinder);

            if (isNotify) m_itemsSource.Delegator.Notify();
        }
        /// <summary>
        /// Returns the item's former index, or -1 with no change when it is absent; the binder is
        /// removed from the binder list by reference equality.
        /// </summary>
        public int Remove(T item, bool isNotify = false)
        {
            Log.Error(null != item ,"(DataSources.Remove) Item is null. SourceName : {0}", m_itemsSource.Name);
            int index = m_items.IndexOf(item);
            if (-1 != index)
            {
                m_items.Remove(item);
                m_itemsSource.Data.Remove(item.DataBinder);

                if (isNotify) m_itemsSource.Delegator.Notify();
            }

            return index;
        }

        public void Insert(int idx, T item, bool isNotify = false)
        {
            Log.Error(null != item ,"(DataSources.InsertData) Item is null. SourceName : {0}", m_itemsSource.Name);

            // Index 0 through Count inserts at that position in both lists, and any other index
            // appends through Add.
            if (0 > idx || m_items.Count < idx)
            {
                Add(item, isNotify);
                return;
            }

            m_items.Insert(idx, item);
            m_itemsSource.Data.Insert(idx, item.DataBinder);

            if (isNotify) m_itemsSource.Delegator.Notify();
        }
        /// <summary>
        /// Truncates both lists when they are longer than size: for 6 items and size 4, items 4 and
        /// 5 and the binders from index 4 onward are removed, with no notification.
        /// </summary>
        public void Resize(int size)
        {
            if (m_items.Count <= size)
                return;

            int removePoint = size;
            int removeRange = m_items.Count - size;

            m_items.RemoveRange(removePoint, removeRange);
            m_itemsSource.Data.RemoveRange(removePoint, m_itemsSource.Data.Count - removePoint);
        }

        public void Clear(bool isNotify = false)
        {
            m_items.Clear();
            m_itemsSource.Data.Clear();
            if (isNotify) m_itemsSource.Delegator.Notify();
        }

        /// <summary>
        /// Searches the items, not the binders; Find returns default(T) and FindAll an empty list
        /// when nothing matches.
        /// </summary>
        public T Find(Predicate<T> predicate)
        {
            return m_items.Find(predicate);
        }
        public List<T> FindAll(Predicate<T> predicate)
        {
            return m_items.FindAll(predicate);
        }
        /// <summary>
        /// Returns the first binder whose named property, read as PropertyType, Equals value, or
        /// null when none matches.
        /// </summary>
        public DataBinder FindByEqualProperty<PropertyType>(string propertyName, PropertyType value)
        {
            return m_itemsSource.Data.Find((DataBinder rhs) => rhs.Get<PropertyType>(propertyName).Equals(value));
        }
        public void Notify()
        {
            m_itemsSource.Delegator.Notify();
        }

        /// <summary>
        /// Appends item and binder references without copying them; dest is cleared first by
        /// default and is not notified.
        /// </summary>
        public void Copy(DataSources<T> dest, bool isClear = true)
        {
            if (isClear)
            {
                dest.Clear();
            }

            dest.m_items.AddRange(m_items);
            dest.m_itemsSource.Data.AddRange(m_itemsSource.Data);
        }
        /// <summary>
        /// Clears dest, trims count to what remains after start, and takes each copied item's
        /// binder fresh from the item. With 4 items, start 1 and count 10, items 1 to 3 are copied.
        /// Exceptions are caught and logged.
        /// </summary>
        public void Copy(DataSources<T> dest, int start, int count)
        {
            try
            {
                dest.m_items.Clear();
                dest.m_itemsSource.Data.Clear();

                if (m_items.Count < start + count)
                {
                    count = m_items.Count - start;
                }

                if (0 >= count)
                    return;

                List<T> range = m_items.GetRange(start, count);
                foreach (T item in range)
                {
                    dest.m_items.Add(item);
                    dest.m_itemsSource.Data.Add(item.DataBinder);
                }
            }
            catch
            {
                Shared.UnityDebug.Log.Info(string.Format("Start Idx {0} Count {1} Src DataCount : {2}", start, count, m_items.Count));
            }
        }

        /// <summary>
        /// comparison receives DataBinder pairs, so the order comes from bound properties rather
        /// than from T.
        /// </summary>
        public void Sort(Comparison<DataBinder> comparison, bool isNotify = false)
        {
            m_itemsSource.Data.Sort(comparison);

            if (isNotify) m_itemsSource.Delegator.Notify();
        }


        List<T> m_items = new List<T>();
        DataSource<List<DataBinder>> m_itemsSource;
    }
}
