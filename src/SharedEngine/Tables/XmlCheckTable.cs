using SharedEngine.Tables;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace SharedEngine.Tables
{
    /// <summary>
    /// XmlCheck파일에 대한 설정
    /// </summary>
    public class XmlCheckFileProperty
    {
        /// <summary>
        /// 파일명 Xml파일에서 명시적으로 사용되기 때문에 public으로 작성함
        /// </summary>
        [XmlAttribute("File")]
        public string file = "";
    }

    /// <summary>
    /// XmlCheckList 데이터테이블
    /// </summary>
    [XmlRoot("XMLCheckGroup")]
    public class XmlCheckTable
    {
        /// <summary>
        /// The list is static, so every XmlCheckTable instance and the static XmlFileList share one
        /// set of entries; deserializing a new table replaces it for all readers.
        /// </summary>
        static List<XmlCheckFileProperty> s_xmlCheckList = new List<XmlCheckFileProperty>();

        /// <summary>
        /// Xml파일 리스트
        /// </summary>
        public static XmlCheckFileProperty[] XmlFileList
        {
            // Returns a copy, so callers cannot add to or remove from the shared list through this
            // array.
            get { return s_xmlCheckList.ToArray(); }
        }

        /// <summary>
        /// XmlCheck리스트 XML파싱에 사용됨
        /// </summary>
        [XmlArray("XMLChecks")]
        [XmlArrayItem("XMLCheck")]
        public XmlCheckFileProperty[] XmlCheckList
        {
            get
            {
                return s_xmlCheckList.ToArray();
            }
            set
            {
                // The serializer assigns the whole array here; a null value would throw from the
                // List constructor.
                s_xmlCheckList = new List<XmlCheckFileProperty>(value);
            }
        }
    }
}
