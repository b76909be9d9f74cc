/*
 * Holds per-device settings and account fields as one XML document, read and written through a
 * crypto stream built with the device key and IV. Fields map to XML attributes, apart from
 * achievements, which go out as an array through a wrapper property. Instance loads the data on
 * first access. Load writes a default file first when none exists. On any read or parse failure it
 * deletes the file and falls back to a fresh default object. Save writes the current instance, and
 * creates a default one first if nothing is loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Shared;
using Shared.Data;
using Shared.Security;
using Shared.UnityDebug;
using UnityEngine;
using SharedEngine.Timer;
using SharedEngine.Tables;
using SharedEngine.UI;
using SharedEngine.Input;
using Shared.Helper;

[Serializable]
public class LocalSaveData
{
    private const string SaveFilename = "LocalSaveData.xml";

    [XmlAttribute("ID")]
    public string id = "";
    
    [XmlAttribute("JaguarSID")]
    public string jaguarSID = "";

    [XmlAttribute("Password")]
    public string password = "";

    /// <summary>
    /// This is the serialized view of the achievements list. The getter returns an array copy, and
    /// the setter replaces the list with a new list built from the given array.
    /// </summary>
    [XmlArray("Achievements")]
    [XmlArrayItem("Achievement")]
    public string[] Achievements {
        get
        {
            return achievements.ToArray();
        }

        set
        {
            achievements = new List<string>(value);
        }
    }

    /// <summary>
    /// Left out of the XML and saved only through Achievements.
    /// </summary>
    [XmlIgnore]
    public List<string> achievements = new List<string>();
    
    [XmlAttribute("LastAttendanceRewardTime")]
    public DateTime lastAttendanceRewardTime;

    [XmlAttribute("SelectedDeckIdx")]
    public int selectedDeckIndex;

    [XmlAttribute("IsFaceBookLinked")]
    public bool isFacebookLinked;

    [XmlAttribute("LoginMode")]
    public LoginMode loginMode = LoginMode.Invalid;

    [XmlAttribute("SubLoginMode")]
    public LoginMode subloginMode = LoginMode.Invalid;

    [XmlAttribute("3rdPartyPayment")]
    public bool is3rdPayment = false;

    [XmlAttribute("AutoPlay")]
    public bool isAutoPlay =false;

    [XmlAttribute("ControlMode")]
    public ControlMode controlMode = ControlMode.Touch;

    [XmlAttribute("TutorialMode")]
    public int tutorialMode = 0;

    [XmlAttribute("ReviewCount")]
    public int reviewCount = 0;


    [XmlAttribute("InAppType")]
    public PlatformType inAppType = PlatformType.Invalid;

    [XmlAttribute("IsRegisterPushID")]
    public bool isRegisterPushID = false;

    [XmlAttribute("FirstConfirm")]
    public bool firstConfirm = false;

    [XmlAttribute("PVPScore")]
    public int pvpScore;

    [XmlAttribute("StatisticsType")]
    public StatisticsType statisticsType;

    [XmlAttribute("IsViewStory")]
    public bool isViewStory = false;


    public LocalSaveData()
    {
        // Starts the last attendance time one day before now, rather than at the DateTime default.
        lastAttendanceRewardTime = MRUtil.AddDays(DateTime.Now, -1);;
    }

    static private LocalSaveData s_localSaveData;

    static public LocalSaveData Instance
    {
        get
        {
            // The first access runs Load; after that the same object is returned until Load or
            // Save assigns a new one.
            if (null == s_localSaveData)
                Load();
            return s_localSaveData;
        }
    }

    static public void Load()
    {
        string path = SharedEngine.Util.GetDataPath(SaveFilename);
        StreamReader reader = null;
        try
        {
            // When the file is missing, Save writes the current instance, or a new default when
            // none is loaded yet, so the reader below has a file to open.
            if (File.Exists(path) == false)
            {
                Save();
            }
            reader = CryptoStreamCreator.CreateCryptoStreamReader(path, KeyIV.DeviceKey, KeyIV.DeviceIV);
            s_localSaveData = TableSerializer.Derialize<LocalSaveData>(reader);
            reader.Close();
            reader = null;
        }
        catch (Exception e)
        {
            // The reader is closed before File.Delete so the file is not held open. The next Save
            // recreates the file from the default object assigned below.
            if (null != reader)
                reader.Close();
            File.Delete(path);
            Log.Info("LocalSaveData Load Exception : " + e.Message);
            s_localSaveData = new LocalSaveData();
        }
    }

    static public void Save()
    {
        if (null == s_localSaveData)
            s_localSaveData = new LocalSaveData();

        string filename = SharedEngine.Util.GetDataPath(SaveFilename);
        // The writer is closed only after serialization returns.
        StreamWriter stream = CryptoStreamCreator.CreateCryptoStreamWriter(filename, KeyIV.DeviceKey, KeyIV.DeviceIV);
        TableSerializer.Serialize<LocalSaveData>(stream, s_localSaveData);
        stream.Close();
    }

    /// <summary>
    /// If the first slot of the selected deck is empty, shows message 497 and resets the selection
    /// to deck 0. It saves in both cases.
    /// </summary>
    public static void EnsureSelectedDeckIndex()
    {
        DeckSlot[] deckSlots = Shared.Helper.SingleTon<UserData>.Instance.Deck.GetCharacterSlot(
            Instance.selectedDeckIndex);

        if (true == deckSlots[0].IsEmpty)
        {
            UIManager.Instance.OpenInstantMessageBox(497);
            Instance.selectedDeckIndex = 0;
        }
        LocalSaveData.Save();
    }
}
