// Stand-in for the engine's 2D physics, plain: no gravity and no collision response. Bodies move
// by their velocity and turn by their angular velocity; colliders answer point and circle queries.
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezeAll = 7
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;

        public void AddTorque(float torque) => angularVelocity += torque * Time.fixedDeltaTime / mass;

        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType(typeof(Rigidbody2D)))
            {
                if (body.isKinematic || body.constraints == RigidbodyConstraints2D.FreezeAll) continue;
                body.transform.position += body.velocity * deltaTime;
                body.transform.rotation = Quaternion.Euler(0f, 0f, body.transform.rotation.eulerAngles.z + body.angularVelocity * deltaTime);
            }
        }
    }

    public sealed class PhysicsMaterial2D : Object { }

    public abstract class Collider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial { get; set; }

        internal abstract bool Overlaps(Vector2 center, float radius);
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        /// <summary>
        /// Only the x scale counts here; the engine scales a circle's radius by the larger of the x
        /// and y scales.
        /// </summary>
        internal float WorldRadius => radius * Mathf.Abs(transform.lossyScale.x);

        internal override bool Overlaps(Vector2 center, float otherRadius)
        {
            float dx = center.x - transform.position.x, dy = center.y - transform.position.y, reach = WorldRadius + otherRadius;
            return dx * dx + dy * dy <= reach * reach;
        }
    }

    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Raycast passes ~0 here, so every layer is hit, whereas the engine's Raycast by default
        /// skips the Ignore Raycast layer.
        /// </summary>
        static Collider2D Find(Vector2 center, float radius, int layerMask) =>
            Object.FindObjectsOfType(typeof(Collider2D)).Cast<Collider2D>()
                .FirstOrDefault(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Overlaps(center, radius));

        /// <summary>Only the zero direction is cast: the hit is a collider that contains the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D { collider = Find(origin, 0f, ~0) };

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => Find(point, radius, layerMask);
    }

    public struct JointSuspension2D
    {
        public float angle { get; set; }
        public float dampingRatio { get; set; }
        public float frequency { get; set; }
    }

    public sealed class WheelJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public Vector2 anchor { get; set; }
        public JointSuspension2D suspension { get; set; }
    }
}
