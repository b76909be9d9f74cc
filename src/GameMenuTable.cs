/*
 * Keeps the login menu buttons from the XML table in one static list shared by every instance, and
 * returns the buttons for a login mode that are flagged for the device's locale. Deserialization
 * must set Datas before GetProperties runs, because GetProperties reads that static list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using SharedEngine.NativeBinder;
using Shared;
using Shared.Helper;
using Shared.UnityDebug;

/// <summary>
/// Login menu buttons; the XML setter fills a static list shared by every instance.
/// </summary>
[XmlRoot("GameMenuTable")]
public class GameMenuTable
{
    //
    //! static variables
    //
    static List<GameMenuProperty> s_datas;


    //
    //! initializing functions
    //
    [XmlArray("GameMenus")]
    [XmlArrayItem("GameMenu")]
    public GameMenuProperty[] Datas
    {
        set
        {
            // Each load copies the array into a new list and replaces the previous table.
            s_datas = new List<GameMenuProperty>(value);
        }

        get
        {
            return s_datas.ToArray();
        }
    }


    //
    //! main functions
    //
    public static List<GameMenuProperty> GetProperties(LoginMode loginMode)
    {
        // FindAll returns an empty list when no row has this mode, so the result is then empty
        // too.
        List<GameMenuProperty> loginBtns = s_datas.FindAll(rhs => rhs.loginMode == loginMode);
        Log.Error(null != loginBtns, string.Format("해당 LoginMode Data가 존재하지 않아. ", loginMode));

        List<GameMenuProperty> currentCountryBtns = new List<GameMenuProperty>();

        // The order of the returned list follows the order of the rows in the table.
        foreach (GameMenuProperty element in loginBtns)
        {
            // A locale other than these four matches no case, so every button is skipped and the
            // returned list is empty.
            switch (CommonNativeBinder.Instance.Locale)
            {
                case Locale.KOR:
                    if (element.isIncludeKorea == true)
                    {
                        currentCountryBtns.Add(element);
                    }
                    break;
                case Locale.CHN:
                    if (element.isIncludeChina == true)
                    {
                        currentCountryBtns.Add(element);
                    }
                    break;
                case Locale.ENG:
                    if (element.isIncludeGlobal == true)
                    {
                        currentCountryBtns.Add(element);
                    }
                    break;
                case Locale.TAI:
                    if (element.isIncludeTaiwan == true)
                    {
                        currentCountryBtns.Add(element);
                    }
                    break;
            }
        }

        return currentCountryBtns;
    }
}
