// Stand-in for the game engine's LayerMask: a bit mask of layers; layer names get numbers as they are first asked for.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        int m_mask;

        static readonly Dictionary<string, int> s_layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "GUI", 8 },   // the game's own UIElement.GUILayer
        };
        static int s_nextLayer = 9;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_mask = intVal;
            return mask;
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_mask;
        }

        /// <summary>The layer number for the name; an unknown name gets the next free user layer (9..31).</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
                return -1;
            int layer;
            if (s_layers.TryGetValue(layerName, out layer))
                return layer;
            if (s_nextLayer > 31)
                return -1;
            layer = s_nextLayer++;
            s_layers[layerName] = layer;
            return layer;
        }
    }
}
