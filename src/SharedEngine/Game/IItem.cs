/*
 * Abstract base that exposes an item's numeric ID and name.
 */
using UnityEngine;

namespace SharedEngine.Game
{
    public abstract class IItem
    {
        public abstract int ItemID { get; }
        public abstract string ItemName { get; }
    }
}
