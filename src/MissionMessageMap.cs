/*
 * Keeps a static map from mission type to message text. Registering a type again replaces its
 * text. Asking for an unregistered type returns an empty string instead of throwing.
 */
using System.Collections.Generic;

using MR;

public class MissionMessageMap
{
    public static void RegisterMessage(MissionType missionType, string value)
    {
        if (s_missionMessageMap.ContainsKey(missionType))
        {
            s_missionMessageMap[missionType] = value;
            return;
        }

        s_missionMessageMap.Add(missionType, value);
    }

    public static string GetMessage(MissionType key)
    {
        if (s_missionMessageMap.ContainsKey(key))
            return s_missionMessageMap[key];

        return "";
    }

    static Dictionary<MissionType, string> s_missionMessageMap = new Dictionary<MissionType, string>();
}
