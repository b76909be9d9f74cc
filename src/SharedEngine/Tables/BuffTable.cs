/*
 * Holds XML-loaded buff definitions in one static list and exposes each buff to UI data binding.
 * NameID and DescID are stored in DataSources rather than plain fields, so bound views read them
 * through the DataBinder. The binder, the icon image and a self reference are created the first
 * time DataBinder is read. BuffTable looks buffs up by name or by numeric id.
 */
using Shared;
using UnityDebug = Shared.UnityDebug;
using Shared.Data;
using Shared.Helper;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SharedEngine.Tables
{
    public class BuffProperty
    {
        /// <summary>
        /// Created on first access to DataBinder and kept for the lifetime of the property.
        /// </summary>
        private DataBinder m_dataBinder = null;

        private DataSource<UI.ImageCompositor> m_icon = new DataSource<UI.ImageCompositor>(null);
        private DataSource<int> m_nameID = new DataSource<int>(0);
        private DataSource<int> m_descID = new DataSource<int>(0);
        /// <summary>
        /// Exposes the whole BuffProperty to bindings under the "Self" key.
        /// </summary>
        private DataSource<BuffProperty> m_self = new DataSource<BuffProperty>(null);

        [XmlAttribute("ID")]
        public int id;

        [XmlAttribute("Name")]
        public string name = "";

        /// <summary>
        /// Setting this during XML load writes into the DataSource that is bound under "NameID".
        /// </summary>
        [XmlAttribute("NameID")]
        public int NameID
        {
            get { return m_nameID.Data; }
            set
            {
                m_nameID.Data = value;
            }
        }

        [XmlAttribute("Icon")]
        public string icon = "";

        [XmlAttribute("DescID")]
        public int DescID
        {
            get { return m_descID.Data; }
            set
            {
                m_descID.Data = value;
            }
        }

          [XmlAttribute("Effect")]
        public string effect = "";

        [XmlAttribute("ScriptName")]
        public string scriptName = "";
        
        [XmlAttribute("Parameter1")]
        public int parameter1;

        [XmlAttribute("Parameter2")]
        public int parameter2;

        [XmlAttribute("Parameter3")]
        public int parameter3;
        
        /// <summary>
        /// Publishes the three parameters as strings under "param1" to "param3" in StringMap.
        /// Example: parameter1 = 15 registers "15" as "param1". These keys are shared, so the last
        /// buff registered wins.
        /// </summary>
        public void RegisterStringParmeter()
        {
            StringMap.RegisterString( "param1", parameter1.ToString() );
            StringMap.RegisterString( "param2", parameter2.ToString() );
            StringMap.RegisterString( "param3", parameter3.ToString() );
        }

        public DataBinder DataBinder
        {
            get
            {
                if (null == m_dataBinder)
                {
                    m_dataBinder = new DataBinder();
                    
                    m_dataBinder.SetDelegator<UI.ImageCompositor>("BuffIcon", m_icon.Delegator);
                    m_dataBinder.SetDelegator<int>("NameID", m_nameID.Delegator);
                    m_dataBinder.SetDelegator<int>("DescID", m_descID.Delegator);
                    m_dataBinder.SetDelegator<BuffProperty> ("Self", m_self.Delegator);

                    // The icon is looked up once, from the icon name at first binder access; later
                    // changes to icon do not reach the binding.
                    m_icon.Data = Game.AssetManager.ImageCompositor.Retrieve(icon);
                    m_self.Data = this;
                }

                return m_dataBinder;
            }
        }
    }

    [XmlRoot( "BuffTable" )]
    public class BuffTable
    {
        /// <summary>
        /// Shared across all BuffTable instances; the BuffList setter replaces it on
        /// deserialization.
        /// </summary>
        private static List< BuffProperty > s_properties = new List< BuffProperty >();

        [XmlArray( "Buffs" )]
        [XmlArrayItem( "Buff" )]
        public BuffProperty[] BuffList
        {
            get { return s_properties.ToArray(); }
            set { s_properties = new List<BuffProperty>( value ); }
        }

        /// <summary>
        /// Returns the first buff whose name matches, or null. The error message is formatted on
        /// every call, even when the buff is found.
        /// </summary>
        public static BuffProperty GetProperty( string name )
        {
            BuffProperty buffProperty = s_properties.Find(
                delegate( BuffProperty rhs )
                {
                    return rhs.name == name;
                } );
            UnityDebug.Log.Error( null != buffProperty, string.Format( "BuffTable.GetProperty) Buff : {0}이 존재하지 않아요", name));
            return buffProperty;
        }

        /// <summary>
        /// Same as the name lookup, but matches on id; with duplicate ids the earlier entry wins.
        /// </summary>
        public static BuffProperty GetProperty(int id)
        {
            BuffProperty buffProperty = s_properties.Find(
                delegate (BuffProperty rhs)
                {
                    return rhs.id == id;
                });
            UnityDebug.Log.Error(null != buffProperty, string.Format("BuffTable.GetProperty) Buff : {0}이 존재하지 않아요", id));
            return buffProperty;
        }
    }
}
