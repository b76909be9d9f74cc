// Stand-in for the game engine's Application: the Android player (not the editor) with level loading and quitting.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        Japanese,
        Korean,
    }

    public static class Application
    {
        static int s_targetFrameRate = -1;

        /// <summary>The Android player: the game takes its phone paths (native kit, stores, touch input).</summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        /// <summary>Recorded only; EnginePlayer.Step runs frames as fast as the host calls it.</summary>
        public static int targetFrameRate
        {
            get { return s_targetFrameRate; }
            set { s_targetFrameRate = value; }
        }

        /// <summary>EnginePlayer.DataPath (the folder is created when asked for).</summary>
        public static string dataPath
        {
            get
            {
                string path = EnginePlayer.DataPath;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>EnginePlayer.DataPath, like dataPath (the folder is created when asked for).</summary>
        public static string persistentDataPath
        {
            get { return dataPath; }
        }

        /// <summary>The name last given to LoadLevel/LoadLevelAsync ("" before any).</summary>
        public static string loadedLevelName
        {
            get { return Scene.s_loadedLevelName; }
        }

        /// <summary>
        /// Records the level, then (at the end of the current frame, or at once outside a frame)
        /// destroys every root object not marked DontDestroyOnLoad and sends OnLevelWasLoaded.
        /// No scene content is created: the engine's scene files are not part of this tree.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Scene.LoadLevel(name);
        }

        /// <summary>Same as LoadLevel; the returned operation is already done.</summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            Scene.LoadLevel(levelName);
            return new AsyncOperation();
        }

        /// <summary>Opens nothing.</summary>
        public static void OpenURL(string url)
        {
        }

        /// <summary>Sets EnginePlayer.QuitRequested and sends OnApplicationQuit to the scripts.</summary>
        public static void Quit()
        {
            Scene.RequestQuit();
        }
    }

    /// <summary>A finished background operation.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation()
        {
        }

        public bool isDone
        {
            get { return true; }
        }

        public float progress
        {
            get { return 1f; }
        }
    }
}
