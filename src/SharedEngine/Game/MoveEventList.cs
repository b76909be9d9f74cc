/*
 * Unity asset holding an ordered list of move events that TargetMoveController plays in sequence.
 */
using UnityEngine;

using System.Collections.Generic;

namespace SharedEngine.Game
{
    public sealed class MoveEventList : ScriptableObject {
        public List<MoveEvent> moveEventList = new List<MoveEvent>();
    }
}
