/*
 * Holds XML-serialized animation blending entries in one static list, so deserializing any
 * instance through the Animations setter replaces the entries that every GetProperty call
 * searches.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SharedEngine.Tables
{
    // 에니메이션 간 블렌딩 테이블 정보
    [XmlRootAttribute("AnimationBlendingTable")]
    public class AnimationBlendingTable
    {
        [XmlArrayItemAttribute("AnimationBlending"), XmlArrayAttribute("AnimationBlendings")]
        public AnimationBlendingProperty[] Animations
        {
            // ToArray returns a copy, so edits to the returned array leave the list unchanged.
            get { return s_properties.ToArray(); }
            set { s_properties = new List<AnimationBlendingProperty>(value); }
        }

        public static AnimationBlendingProperty GetProperty(string name)
        {
            // Linear search returning the first entry whose name matches; with no match, Find
            // yields the type's default value.
            AnimationBlendingProperty property = s_properties.Find(
                delegate(AnimationBlendingProperty rhs)
                { return rhs.name == name; }
            );

            return property;
        }

        // static
        static List<AnimationBlendingProperty> s_properties = new List<AnimationBlendingProperty>();
    }
}
