// Stand-in for the Unity engine's colliders and CharacterController: their values and world bounds (the box around
// the shape as its transform places it). Triggers and collision messages are not raised.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();
        public Collider() { all.Add(this); }

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>The world box around the shape.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        /// <summary>The world box around a local box of this transform, turned and scaled as the transform is.</summary>
        internal Bounds WorldBox(Vector3 center, Vector3 size)
        {
            var t = transform;
            var s = Vector3.Scale(size, t.lossyScale) * 0.5f;
            var r = t.rotation;
            var ax = r * new Vector3(s.x, 0, 0); var ay = r * new Vector3(0, s.y, 0); var az = r * new Vector3(0, 0, s.z);
            var ext = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            return new Bounds(t.TransformPoint(center), ext * 2f);
        }
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => WorldBox(center, size);
    }

    public partial class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.position, Vector3.one * (radius * 2f * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))));
            }
        }
    }

    /// <summary>A capsule standing on its y axis; Move slides the transform and stops on a collider below it.</summary>
    public partial class CharacterController : Collider
    {
        const float radius = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }
        public override Bounds bounds => WorldBox(Vector3.zero, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f));

        public void Move(Vector3 motion)
        {
            var start = transform.position;
            isGrounded = false;
            if (motion.y <= 0)
            {
                var b = bounds;
                var foot = new Vector3(b.center.x, b.min.y, b.center.z);
                float reach = -motion.y + 0.08f;
                if (Physics.CastAgainst(foot + Vector3.up * 0.01f, Vector3.down, 0f, reach + 0.01f, Physics.DefaultRaycastLayers, this, false, out var hit))
                {
                    motion.y = Mathf.Min(0f, -(hit.distance - 0.01f));
                    isGrounded = true;
                }
            }
            transform.position = start + motion;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
        }
    }

    /// <summary>What a CharacterController touched; the stand-in raises no OnControllerColliderHit.</summary>
    public partial class ControllerColliderHit
    {
        public Transform transform { get; }
    }

    /// <summary>A contact reported to OnCollisionEnter/Exit; the stand-in raises none.</summary>
    public partial class Collision
    {
        public GameObject gameObject { get; }
    }
}
