// Stand-in for the engine's rendering and animation types: property blocks hold colours, the
// animator holds its layer weights and speed. Nothing is drawn or animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Material : Object { }

    public sealed class Light : Behaviour { }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name ?? "", out var id)) ids[name ?? ""] = id = ids.Count + 1;
            return id;
        }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();

        public void SetColor(int nameID, Color value) => colors[nameID] = value;

        public Color GetColor(int nameID) => colors.TryGetValue(nameID, out var color) ? color : default;
    }

    public sealed class MeshRenderer : Behaviour
    {
        readonly MaterialPropertyBlock block = new MaterialPropertyBlock();

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.colors.Clear();
            foreach (var pair in block.colors) properties.colors[pair.Key] = pair.Value;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            block.colors.Clear();
            foreach (var pair in properties.colors) block.colors[pair.Key] = pair.Value;
        }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();

        public float speed { get; set; } = 1f;

        public void SetLayerWeight(int layerIndex, float weight) => weights[layerIndex] = weight;

        /// <summary>
        /// An unset layer reads 0 here, while the engine's base layer, index 0, always has weight
        /// 1.
        /// </summary>
        public float GetLayerWeight(int layerIndex) => weights.TryGetValue(layerIndex, out var weight) ? weight : 0f;

        /// <summary>
        /// Does nothing here; the engine's Animator switches the layer to the named state.
        /// </summary>
        public void Play(string stateName, int layer) { }
    }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Prelayout,
        Layout,
        PostLayout,
        PreRender,
        LatePreRender
    }

    public class Text : Behaviour
    {
        public string text { get; set; }
    }
}
