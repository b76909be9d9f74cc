/*
 * Adds nothing to Platform beyond its own component menu entry.
 */
using UnityEngine;

namespace SharedEngine.Game
{
    [AddComponentMenu("CalsaNex/World/Platform/MovablePlatform")]
    public class MovablePlatform : Platform
    {
    }
}
