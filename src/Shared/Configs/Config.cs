/*
 * Keeps game settings in static fields so any code can read or change them through the static
 * properties without holding an instance. The paired instance properties marked with XmlAttribute
 * forward to the same static fields, so XmlSerializer can write and read them as attributes of a
 * Config root element. Deserializing a Config therefore overwrites the process-wide values, and
 * serializing any instance captures the current shared values.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Shared.Configs
{
    [XmlRoot("Config")]
    public class Config
    {
        /// <summary>
        /// XmlSerializer needs a parameterless constructor; it leaves the shared values as they
        /// are.
        /// </summary>
        public Config() { }
        public Config(Language language)
        {
            // The language is static, so constructing a second Config with another language
            // changes it for every instance and every static reader.
            s_languageOption = language;
        }

        #region
        /// <summary>
        /// XmlSerializer writes only public instance members, so this static name is never stored
        /// in the XML.
        /// </summary>
        public static string s_configFilename = "Config.xml";
        #endregion

        #region  PROPERTIES
        /// <summary>
        /// Each setting has an instance property for serialization and a static property for code,
        /// both bound to one static field.
        /// </summary>
        [XmlAttribute("GraphicOption")]
        public GraphicOption GraphicOptionInternal { set { s_graphicOption = value; } get { return s_graphicOption; } }
        public static GraphicOption GraphicOption { set { s_graphicOption = value; } get { return s_graphicOption; } }

        [XmlAttribute("Language")]
        public Language LanguageInternal { set { s_languageOption = value; } get { return s_languageOption; } }
        public static Language Language { set { s_languageOption = value; } get { return s_languageOption; } }

        [XmlAttribute("SFXVolume")]
        public float SFXVolumeInternal { set { s_sfxVolume = value; } get { return s_sfxVolume; } }
        public static float SFXVolume { set { s_sfxVolume = value; } get { return s_sfxVolume; } }

        [XmlAttribute("BGMVolume")]
        public float BGMVolumeInternal { set { s_bgmVolume = value; } get { return s_bgmVolume; } }
        public static float BGMVolume { set { s_bgmVolume = value; } get { return s_bgmVolume; } }

        [XmlAttribute("IsVibratorOn")]
        public bool IsVibratorOnInternal { set { s_isVibrationOn = value; } get { return s_isVibrationOn; } }
        public static bool IsVibratorOn { set { s_isVibrationOn = value; } get { return s_isVibrationOn; } }

        [XmlAttribute("IsLowMode")]
        public bool IsLowModeOnInternal { set { s_isLowMode = value; } get { return s_isLowMode; } }
        public static bool IsLowMode { set { s_isLowMode = value; } get { return s_isLowMode; } }

        [XmlAttribute("IsShowDamageEffect")]
        public bool IsShowDamageEffectOnInternal { set { s_isDamageEffect = value; } get { return s_isDamageEffect; } }
        public static bool IsShowDamageEffect { set { s_isDamageEffect = value; } get { return s_isDamageEffect; } }

        [XmlAttribute("IsShowStatistics")]
        public bool IsShowStatisticsOnInternal { set { s_isStatistics = value; } get { return s_isStatistics; } }
        public static bool IsShowStatistics { set { s_isStatistics = value; } get { return s_isStatistics; } }

        [XmlAttribute("IsShowChatting")]
        public bool IsShowChattingOnInternal { set { s_isChatting = value; } get { return s_isChatting; } }
        public static bool IsShowChatting { set { s_isChatting = value; } get { return s_isChatting; } }
        #endregion

        #region VARIABLE
        /// <summary>
        /// These defaults hold until a property is set or a Config is deserialized; attributes
        /// missing from the XML leave them unchanged.
        /// </summary>
        private static Language s_languageOption = Language.Korean;
        private static GraphicOption s_graphicOption = GraphicOption.High;
        private static float s_sfxVolume = 1.0f;
        private static float s_bgmVolume = 1.0f;
        private static bool s_isVibrationOn = true;
        private static bool s_isLowMode = false;
        private static bool s_isDamageEffect = false;
        private static bool s_isStatistics = false;
        private static bool s_isChatting = false;
        #endregion
    }
}
