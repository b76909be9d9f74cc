// Stand-in for the game engine's player: the one host-facing class that steps frames, tells whether the game asked to quit, and says where assets and data live.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// What the engine's player would do for the game: the host (the start example, the tests)
    /// creates the first scene's objects and then calls <see cref="Step"/> once per frame.
    /// </summary>
    public static class EnginePlayer
    {
        static string s_resourcesPath;
        static string s_dataPath;

        /// <summary>
        /// Runs one frame of 1/30 s (times Time.timeScale): the Java side's pending answers
        /// (SendMessage), Start for new scripts, FixedUpdate, Update, coroutines, LateUpdate,
        /// end-of-frame coroutines, then the pending Destroy calls and level load. While a WWW
        /// download runs, the frame lasts 1/30 s of real time, so that the download spans frames.
        /// </summary>
        public static void Step()
        {
            Scene.RunFrame();
            WWW.PaceFrame();
        }

        /// <summary>Set once the game has called Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// The folder Resources.Load reads: Resources.Load("Global/title") looks for
        /// &lt;ResourcesPath&gt;/Global/title.xml (.txt, .bytes, .json, …). Default: "Resources"
        /// under the current directory. Setting null restores the default.
        /// </summary>
        public static string ResourcesPath
        {
            get { return s_resourcesPath ?? Path.Combine(Directory.GetCurrentDirectory(), "Resources"); }
            set { s_resourcesPath = value; }
        }

        /// <summary>
        /// What Application.dataPath returns (created when first asked for). Default: a folder
        /// under the system temp folder. Setting null restores the default.
        /// </summary>
        public static string DataPath
        {
            get { return s_dataPath ?? Path.Combine(Path.GetTempPath(), "UnityEngineStandIn", "Data"); }
            set { s_dataPath = value; }
        }

        /// <summary>
        /// The last exception a script message, coroutine or SendMessage threw. Like the
        /// engine, the player writes it to the console and goes on with the frame.
        /// </summary>
        public static Exception LastException { get; private set; }

        /// <summary>
        /// For tests: destroys every live object (kept ones too), stops all coroutines, forgets
        /// loaded assets and the loaded level, puts the clock back to zero, and resets the Java
        /// side (AndroidStandIn.JavaSide.Reset: undelivered answers and purchases dropped,
        /// PaysPurchases off).
        /// </summary>
        public static void Reset()
        {
            Scene.Reset();
            AndroidStandIn.JavaSide.Reset();
            QuitRequested = false;
            LastException = null;
            WWW.ClearHosts();
        }

        /// <summary>
        /// As a hosts file does: WWW sends http(s) requests for the host name to the address
        /// ("127.0.0.1:port"), which must be on this machine (a loopback address). WWW fetches only
        /// loopback URLs and mapped hosts: any other host fails at once, unsent. Reset clears the map.
        /// </summary>
        public static void MapHost(string host, string address)
        {
            WWW.MapHost(host, address);
        }

        /// <summary>The touch screen: a finger goes down at a screen point (pixels, origin bottom left) on the next frame; while it is down, it moves there.</summary>
        public static void PressMouse(float x, float y)
        {
            Input.Press(new Vector3(x, y, 0f), true);
        }

        /// <summary>The finger lifts on the next frame.</summary>
        public static void ReleaseMouse()
        {
            Input.Press(Vector3.zero, false);
        }

        /// <summary>Presses and releases one of the phone's keys (the back key is KeyCode.Escape) over the next two frames.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        /// <summary>Types the text into the open on-screen keyboard and closes it (done); false when none is open.</summary>
        public static bool Type(string text)
        {
            return TouchScreenKeyboard.Type(text);
        }

        static readonly Dictionary<string, Action> s_sceneBuilders = new Dictionary<string, Action>();

        /// <summary>
        /// What a scene holds: Application.LoadLevel(name) runs <paramref name="build"/> after the
        /// old scene's objects are gone, to create the objects of the scene with their inspector
        /// values (the engine reads them from the scene file, which this tree does not hold).
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            s_sceneBuilders[name] = build;
        }

        internal static void BuildScene(string name)
        {
            Action build;
            if (s_sceneBuilders.TryGetValue(name, out build))
                build();
            else
                Debug.Log("Scene " + name + " has no builder: it loads empty.");
        }

        internal static void ReportException(Exception e)
        {
            LastException = e;
            Console.Error.WriteLine(e.ToString());
        }
    }
}
