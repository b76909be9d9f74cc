/*
 * Defines the language and graphic level types that Config stores, each backed by a byte.
 */
using System;

namespace Shared.Configs
{
    public enum Language : byte
    {
        Korean    = 0x00,

        English   = 0x01,

        Japanese  = 0x02,

        Chinese   = 0x03,
    }

    /// <summary>
    /// Power-of-two values let levels combine, e.g. Low | High = 5.
    /// </summary>
    [Flags]
    public enum GraphicOption : byte
    {
        Invalid = 0x00,

        Low     = 0x01,
    
        Medium  = 0x02,

        High    = 0x04
    }
}
