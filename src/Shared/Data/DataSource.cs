/*
 * Holds one value of type T and exposes it through a lazily created DataDelegator bound to the
 * private SetData and GetData. Writes through Data or through the delegator therefore reach the
 * same field and can notify observers. SelfDataBinder wraps that delegator in a one-entry
 * DataBinder keyed by Name.
 */
namespace Shared.Data
{
    public delegate T DataGetter<T>();
    public delegate bool DataSetter<T>(T value);
    public sealed class DataSource<T>
    {
        public string Name { get { return m_name; } }
        public DataDelegator<T> Delegator
        {
            get
            {
                if (null == m_dataDelegator)
                {
                    m_dataDelegator = new DataDelegator<T>(SetData, GetData);
                }
                return m_dataDelegator;
            }
        }

        public DataBinder SelfDataBinder
        {
            get
            {
                if (null == m_selfDataBinder)
                {
                    m_selfDataBinder = new DataBinder();
                    m_selfDataBinder.SetDelegator(m_name, Delegator);
                }
                return m_selfDataBinder;
            }
        }

        public T Data
        {
            get { return m_data; }
            // Assigning goes through the delegator, so an unchanged non-default value is skipped
            // and observers are notified after a write; reading returns the field directly.
            set 
            { 
                Delegator.SetData(value);
            }
        }
        T m_data;

        
        public DataSource(T initializeValue)
        {
            m_data = initializeValue;
        }
        public DataSource(T initializeValue, string name)
        {
            m_data = initializeValue;
            m_name = name;
        }

        /// <summary>
        /// Always reports success; any equality filtering happens in the delegator's SetData before
        /// this runs.
        /// </summary>
        bool SetData(T _data)
        {
           m_data = _data;
            return true;
        }

        T GetData()
        {
            return m_data;
        }

        DataDelegator<T> m_dataDelegator;
        DataBinder m_selfDataBinder;
        string m_name;
    }
}
