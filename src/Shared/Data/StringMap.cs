/*
 * Keeps a static map from key to string shared by the whole process: registering an existing key
 * overwrites its value, and an unknown key returns the text "None" rather than null.
 */
using System.Collections.Generic;

namespace Shared.Data
{
    public sealed class StringMap
    {
        static Dictionary<string, string> s_stringMap = new Dictionary<string, string>();
        public static void RegisterString(string key, string value)
        {
            if (s_stringMap.ContainsKey(key))
            {
                s_stringMap[key] = value;
                return;
            }
            s_stringMap.Add(key, value);
        }

        public static string GetString(string key)
        {
            if (s_stringMap.ContainsKey(key))
            {
                return s_stringMap[key];
            }

            return "None";
        }
    }
}
