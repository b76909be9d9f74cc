/*
 * Registers a platform component under its own menu entry; all of its behaviour comes from
 * Platform.
 */
using UnityEngine;

namespace SharedEngine.Game
{
    [AddComponentMenu("CalsaNex/World/Platform/NormalPlatform")]
    public class NormalPlatform : Platform
    {
    }
}
