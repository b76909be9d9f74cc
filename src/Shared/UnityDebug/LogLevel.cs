/*
 * Each level's bits include every lower level's, e.g. Error 3 contains Always 1.
 */
using System;

namespace Shared.UnityDebug
{
    [Flags]
    public enum LogLevel : byte
    {
        NoLog = 0,
        Always = 1,
        Error = 3,
        Warning = 7,
        Info = 15,
        Desc = 31,
    }
}
