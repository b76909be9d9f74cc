/*
 * Supplies patch download addresses and local storage paths through IPatchUrl. Server addresses
 * are chosen by the device locale and extended with the platform and client version. Local paths
 * come from Util.GetDataPath.
 */
using UnityEngine;
using SharedEngine;
using SharedEngine.NativeBinder;
using SharedEngine.Patch;
using SharedEngine.Game;

public class MRPatchUrl : IPatchUrl 
{
    /// <summary>
    /// Indexed by the integer value of Locale, so the enum's values must stay within these four
    /// entries and follow their order.
    /// </summary>
    private string[] m_localUrls =
    {
        "http://cdn-a.example/MonsterParty/Home/Korean",
        "http://cdn-b.example/Home/Taiwan",
        "http://cdn-c.example/MonsterParty/Home/Global",
        "http://cdn-a.example/MonsterParty/Home/China"
    };

    public string GetBaseUrl()
    {
        RunningPlatform platform = CommonNativeBinder.Instance.Platform;
        Locale locale = CommonNativeBinder.Instance.Locale;
        int version = GlobalInitializer.Version;
        // The Windows editor is treated as Android, so editor runs fetch Android content.
        platform = (RunningPlatform.WindowsEditor == platform) ? RunningPlatform.Android : platform;

        // Yields the locale base, the platform name and the version, each followed by a slash.
        return string.Format("{0}/{1}/{2}/", m_localUrls[(int)locale], platform, version);
    }

    public string GetLocaleUrl()
    {
        RunningPlatform platform = CommonNativeBinder.Instance.Platform;
        Locale locale = CommonNativeBinder.Instance.Locale;
        int version = GlobalInitializer.Version;
        platform = (RunningPlatform.WindowsEditor == platform) ? RunningPlatform.Android : platform;

        return string.Format("{0}/", m_localUrls[(int)locale]);
    }

    public string GetApkPath()
    {
        return Util.GetDataPath("Apk/");
    }

    public string GetAssetPath()
    {
        return Util.GetDataPath("AssetBundle/");
    }
}
