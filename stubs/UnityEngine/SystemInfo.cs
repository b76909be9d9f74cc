// Stand-in for the game engine's SystemInfo: a fixed made-up device id, and this machine's name as the phone's model.
namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>A fixed made-up identifier (40 hex digits); the game uses its first 32 bytes as a key.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return "5f1c2e9a7b3d4c6e8f0a1b2c3d4e5f60718293a4"; }
        }

        public static string deviceModel
        {
            get { return System.Environment.MachineName; }
        }
    }
}
