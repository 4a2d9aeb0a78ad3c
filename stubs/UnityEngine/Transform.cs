// Stand-in for the engine's Transform: a parent and children, positions that add up along the
// parents (their rotation and scale are not applied), a scale and a rotation held as Euler angles.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>Setting the parent keeps the world position, as the engine does.</summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                var world = position;
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                position = world;
            }
        }

        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            get => _parent != null ? _parent.position + localPosition : localPosition;
            set => localPosition = _parent != null ? value - _parent.position : value;
        }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 lossyScale => _parent != null ? Vector3.Scale(_parent.lossyScale, localScale) : localScale;

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
    }
}
