// Engine stand-in: UnityEngine LayerMask (a 32-bit layer mask) and the project's layer names.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable, JsonObject(MemberSerialization.Fields)]
    public struct LayerMask
    {
        int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        // Unity's built-in layers; the project's Tags and Layers settings name the others.
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI",
            "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        /// <summary>
        /// Stands in for the project's Tags and Layers settings: the host names the user layers
        /// (3 and 6 to 31) the scenes use before the game runs.
        /// </summary>
        public static void SetLayerName(int layer, string layerName)
        {
            if (layer < 0 || layer >= 32) throw new ArgumentOutOfRangeException(nameof(layer));
            lock (names) names[layer] = layerName ?? "";
        }

        /// <summary>The layer index of a named layer, or -1 when no layer has that name.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (names) return Array.IndexOf(names, layerName);
        }
    }
}
