// Engine stand-in: stands in for UnityEngine.LayerMask, the names of the 32 object layers.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The engine's built-in layers, then the project's own layers. Any other name gets the next
        // free slot the first time it is asked for, and keeps it for the rest of the run.
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "platform", 8 },
            { "obstacle", 9 },
        };

        private static int nextFree = 10;

        /// <summary>The layer number of name (0..31), or -1 for an empty name or when all are taken.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            lock (layers)
            {
                int layer;
                if (layers.TryGetValue(layerName, out layer))
                {
                    return layer;
                }
                if (nextFree > 31)
                {
                    return -1;
                }
                layers[layerName] = nextFree;
                return nextFree++;
            }
        }
    }
}
