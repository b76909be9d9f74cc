using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using UnityEngine;

namespace SharedEngine.Tables
{
    /// <summary>
    /// AI제작틀에서 columns이 default요소를 가진 class
    /// </summary>    
    [Serializable]
    public class RenderableProperty
    {
        [XmlAttribute( "Name" )]
        public string name = "";

        /**
        @var        mesh
        @brief      Actor의 LOD MESH이름을 설정합니다.
        */
        [XmlAttribute( "Mesh" )]
        public string mesh = "";

        /**
        @var        material
        @brief      Actor의 Material 이름을 설정합니다.
        */
        [XmlAttribute( "Material" )]
        public string material = "";
    }

    /// <summary>
    /// XmlSerializer creates an instance, but Renderables writes to a static list. Loading a file
    /// therefore replaces the one shared table.
    /// </summary>
    [XmlRoot( "RenderableTable" )]
    public class RenderableTable
    {
        private static List<RenderableProperty> s_properties = new List<RenderableProperty>();

        /// <summary>
        /// RenderableProperty의 배열을 가져오거나 세팅합니다.
        /// </summary>
        [XmlArray( "Renderables" )]
        [XmlArrayItem( "Renderable" )]
        public RenderableProperty[] Renderables
        {
            get { return s_properties.ToArray(); }
            // Builds a new list from the array, so later edits to the array don't reach the table.
            // A null array throws.
            set { s_properties = new List<RenderableProperty>( value ); }
        }

        /// <summary>
        /// Returns a new copy on each call, so editing the array leaves the table unchanged.
        /// </summary>
        public static RenderableProperty[] Properties
        {
            get { return s_properties.ToArray(); }
        }

        public static void Clear()
        {
            s_properties.Clear();
        }
    }
}
