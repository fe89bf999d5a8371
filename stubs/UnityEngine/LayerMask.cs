// Stand-in for UnityEngine's LayerMask: layer indices by name (Unity's built-in ones, then stable ones from 8 up).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        private static int s_Next = 8;

        public static int NameToLayer(string layerName)
        {
            if (!s_Layers.TryGetValue(layerName, out int layer))
            {
                layer = s_Next < 32 ? s_Next++ : -1;
                s_Layers[layerName] = layer;
            }
            return layer;
        }
    }
}
