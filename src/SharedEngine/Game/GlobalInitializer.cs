/*
 * Sets up one persistent "Global" GameObject and runs the per-frame engine services from it. The
 * static Instance property finds that object in the scene or creates it from a Resources prefab,
 * and the static accessors read their values from its GlobalInitializer component. Awake resets
 * time, derives the device key and IV, loads or creates the config file and applies it, then hands
 * off to the subclass through OnPostAwake. Update ticks the coroutine and command singletons
 * before the subclass OnUpdate, and LateUpdate ticks the time-scale manager and timer. Pause and
 * quit close the optional file logger.
 */
using System.Collections.Generic;
using SharedEngine.Command;
using SharedEngine.Vibration;
using Shared.Data;
using Shared.Helper;
using Shared.Security;
using UnityEngine;
using UnityDebug = Shared.UnityDebug;

namespace SharedEngine.Game
{
    [AddComponentMenu( "" )]
    public abstract class GlobalInitializer : MonoBehaviour
    {
        /// <summary>
        /// Name of the scene that was loaded when Awake ran.
        /// </summary>
        public static string s_startScene;

        static GameObject s_instance = null;
        static FileLogger s_fileLogger = null;

        public static GameObject Instance
        {
            get
            {
                // Whenever the cached object is null, this adds a UnityLogger and then looks for a
                // scene object named "Global" before falling back to instantiating the prefab of
                // that name.
                if( null == s_instance )
                {
                    UnityDebug.Log.AddLog( new UnityLogger() );
                    s_instance = GameObject.Find( "Global" );
                    if( null == s_instance )
                    {
                        s_instance = Resources.Load( "Global" ) as GameObject;
                        s_instance = Instantiate( s_instance ) as GameObject;
                        s_instance.name = "Global";
                    }
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Reads Instance, so checking this property also creates the Global object if none exists
        /// yet.
        /// </summary>
        public static bool IsInitialized
        {
            get
            {
                if( null != Instance )
                    return true;
                return false;
            }
        }

        public float m_screenWidth				= 1280;
        public float m_screenHeight				= 720;
        public int   m_targetFrame              = 60;
        public List<SystemLanguage> m_availableLanguage = new List<SystemLanguage>();

        float m_timeScale = 1.0f;

        public static float ScreenWidth
        {
            get { return Instance.GetComponent<GlobalInitializer>().m_screenWidth; }
        }

        public static float ScreenHeight
        {
            get { return Instance.GetComponent<GlobalInitializer>().m_screenHeight; }
        }

        public static float TimeScale
        {
            get { return Instance.GetComponent<GlobalInitializer>().m_timeScale; }
        }

        public Language m_defaultLanguage = Language.Korean;
        public int      m_version;
        public bool     m_isAllAssetIncluded = false;

        public static int Version
        {
            get { return Instance.GetComponent<GlobalInitializer>().m_version; }
            set { Instance.GetComponent<GlobalInitializer>().m_version = value; }
        }

        public static bool IsAllAssetIncluded
        {
            get { return Instance.GetComponent<GlobalInitializer>().m_isAllAssetIncluded; }
        }

        protected abstract void OnPostAwake();
        protected abstract void OnPostStart();
        protected abstract void OnUpdate();

        public static void ApplyConfig()
        {
            // Awake calls this after setting m_targetFrame, so the 30 or 60 chosen here replaces
            // the inspector value.
            if( Config.IsLowMode == true )
                Application.targetFrameRate = 30;
            else
                Application.targetFrameRate = 60;
            SoundPlayer.Instance.SetVolume( Config.SFXVolume );
            MusicPlayer.Instance.SetVolume( Config.BGMVolume );
            VibrationPlayer.Instance.SetEnable( Config.IsVibratorOn );
        }

        public static void SaveConfig()
        {
            string   fileFullPath = Util.GetDataPath( Config.s_configFilename );
            // Writes to the same data path that LoadConfig reads.
            TableSerializer.Serialize<Config>( fileFullPath, new Config() );
        }

        public static void AddFileLog()
        {
            // Stays a no-op while a logger is held, so repeated calls never register a second
            // FileLogger.
            if( s_fileLogger != null )
                return;
            s_fileLogger = new FileLogger();
            UnityDebug.Log.AddLog( s_fileLogger );
        }

        public void LoadConfig()
        {
            string fileFullPath = Util.GetDataPath( Config.s_configFilename );
            // On first run, the language falls back to m_defaultLanguage unless the system
            // language is both listed in m_availableLanguage and one of the three handled here.
            // For example, a listed English system keeps the default.
            if( System.IO.File.Exists( fileFullPath ) == false )
            {
                Language language = m_defaultLanguage;
                if( m_availableLanguage.Contains( Application.systemLanguage ) )
                {
                    switch( Application.systemLanguage )
                    {
                    case SystemLanguage.Korean:
                        language = Language.Korean;
                        break;
                    case SystemLanguage.Japanese:
                        language = Language.Japanese;
                        break;
                    case SystemLanguage.Chinese:
                        language = Language.Chinese;
                        break;
                    }
                }

                Config config = new Config( language );
                // Writes the new config at once, so the next launch takes the Derialize branch.
                TableSerializer.Serialize<Config>( fileFullPath, config );
            }
            else
                TableSerializer.Derialize<Config>( fileFullPath );
        }

        public void Awake()
        {
            Time.timeScale		= 1.0f;
            // Registers Check as the callback CryptoValue holds in s_checker.
            CryptoValue .s_checker	= Check;

            s_startScene = Application.loadedLevelName;
            // Keeps this object across scene loads, so Instance's GameObject.Find succeeds in
            // later scenes.
            DontDestroyOnLoad( this.gameObject );
            Application.targetFrameRate = m_targetFrame;

			string deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
			byte[] deviceUniqueIdentifierBytes = System.Text.Encoding.UTF8.GetBytes( deviceUniqueIdentifier );
			KeyIV.DeviceIV  = new byte[16];
			KeyIV.DeviceKey = new byte[32];
			// The IV and the key are both copied from the start of the identifier's UTF-8 bytes.
			// The IV therefore equals the key's first 16 bytes, and BlockCopy throws unless the
			// identifier yields at least 32 bytes.
			System.Buffer.BlockCopy( deviceUniqueIdentifierBytes, 0, KeyIV.DeviceIV, 0, 16 );
			System.Buffer.BlockCopy( deviceUniqueIdentifierBytes, 0, KeyIV.DeviceKey, 0, 32 );

            // -1 is Unity's SleepTimeout.NeverSleep, so the screen never dims.
            Screen.sleepTimeout = -1;

            // The config must be loaded before ApplyConfig reads Config's values. The subclass
            // hook runs last, so it sees the applied settings.
            LoadConfig();
            ApplyConfig();
            OnPostAwake();
        }

        public void Start()
        {
            OnPostStart();
        }

        public void Update()
        {
            SingleTon<CoroutineManager>     .Instance.Update();
            SingleTon<CoroutineSequence>    .Instance.Update();
            SingleTon<TimeCommandManager>   .Instance.Update();
            OnUpdate();

            // Keeps CryptoValue's frame counter within 0 to 29.
            CryptoValue.s_frameCount = Time.frameCount % 30;
        }

        public void LateUpdate()
        {
            SingleTon<TimeScaleManager>.Instance.Update();
            SingleTon<SharedEngine.Timer.CalsaNexTimer>.Instance.Update();
        }

        /// <summary>
        /// When CryptoValue invokes it, this logs a marker, pauses the editor through Debug.Break
        /// and requests application quit.
        /// </summary>
        void Check()
        {
            Debug.Log( "!" );
            Debug.Break();
            Application.Quit();
        }

        public void OnApplicationPause( bool isPause )
        {
            // Only the pause transition closes the log. The logger reference is kept, so
            // AddFileLog still treats it as present after resume.
            if( false == isPause )
                return;
                
            if( s_fileLogger != null )
                s_fileLogger.Close();
        }

        public void OnApplicationQuit()
        {
            Destroy( this.gameObject );

            if( s_fileLogger != null )
            {
                // Clearing the reference after Close lets a later AddFileLog create a fresh
                // logger.
                s_fileLogger.Close();
                s_fileLogger = null;
            }
        }
    }
}
