/*
 * Serializable record filled from the XML attributes Name, BlendingTime and PrevBlendingWeight,
 * holding the blending settings for one named animation.
 */
using System.Xml.Serialization;

namespace SharedEngine.Tables
{
[System.Serializable]
public class AnimationBlendingProperty
{
    [XmlAttribute("Name")] public string name;     //애니매이션 몸통
    [XmlAttribute("BlendingTime")] public float blendingTime;
    [XmlAttribute("PrevBlendingWeight")] public float prevBlendingWeight;
}
}
