// Stand-in for the Unity engine's joints (Configurable, Spring, Hinge, Fixed), solved at their plainest after each
// fixed step's bodies have moved: a fixed or hinge joint, and a configurable joint along its locked or limited axes,
// brings its anchor onto the connected anchor; a spring joint keeps its anchors no farther apart than maxDistance.
// Only positions are held (rotations are free). A kinematic or inactive body, and the world (no connected body), is
// not moved; the other bodies share a correction by their masses, and a body held by an unmoved one is moved no more
// in that step, so a chain hanging from a kinematic body follows it. Hard joints go before springs, so a spring
// gives way to them, and a spring pulls the bodies they hold together as one. A body moved by a hard joint takes the
// correction into its velocity, as the engine's solver does; one pulled back by a spring loses the part of its
// velocity that went against the pull, as a stiff spring with its damper stops it, and gains none.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ConfigurableJointMotion { Locked, Limited, Free }
    public enum JointProjectionMode { PositionAndRotation = 1 }

    public partial struct SoftJointLimit
    {
        public float contactDistance { get; set; }
    }

    public partial class Joint : Component
    {
        static readonly List<Joint> joints = new List<Joint>();
        public Joint() { joints.Add(this); }

        Rigidbody body;
        bool configured;
        Vector3 pull;

        /// <summary>Setting it binds the joint: with autoConfigureConnectedAnchor the connected anchor is put where the anchor now is.</summary>
        public Rigidbody connectedBody { get => body; set { body = value; configured = false; Configure(); } }
        public Vector3 anchor { get; set; }
        public Vector3 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
        public bool enableCollision { get; set; }
        public Vector3 axis { get; set; } = Vector3.right;
        /// <summary>The force the joint put on its own body in the last fixed step.</summary>
        public Vector3 currentForce { get; private set; }

        Rigidbody Body => gameObject.GetComponent<Rigidbody>();
        Vector3 AnchorPoint => transform.TransformPoint(anchor);
        Vector3 ConnectedPoint => body is null ? connectedAnchor : body.transform.TransformPoint(connectedAnchor);

        void Configure()
        {
            if (configured || gameObject == null) return;
            configured = true;
            if (autoConfigureConnectedAnchor) connectedAnchor = body is null ? AnchorPoint : body.transform.InverseTransformPoint(AnchorPoint);
        }

        /// <summary>Turns the anchors' gap into the part the joint closes; false where it holds nothing.</summary>
        internal virtual bool Holds(ref Vector3 gap) => true;

        /// <summary>Brings the jointed bodies together (called at the end of each fixed step, after the bodies moved).</summary>
        internal static void SolveAll(float dt)
        {
            joints.RemoveAll(j => j.isDestroyed);
            var live = joints.FindAll(j => j.gameObject.activeInHierarchy && j.Body != null && !(j.body is { isDestroyed: true }));
            var moved = new Dictionary<Rigidbody, Vector3>();
            var pulled = new Dictionary<Rigidbody, Vector3>();
            var settled = new HashSet<Rigidbody>();
            foreach (var j in live) { j.Configure(); j.pull = Vector3.zero; }
            for (int pass = 0; pass < 4; pass++)
            {
                bool settling;
                do
                {
                    settling = false;
                    foreach (var j in live) if (!(j is SpringJoint)) settling |= j.Solve(moved, settled);
                } while (settling);
                foreach (var j in live) if (j is SpringJoint) j.Pull(live, pulled, settled);
            }
            foreach (var pair in moved) pair.Key.velocity += pair.Value / dt;
            foreach (var pair in pulled)
            {
                var n = pair.Value.normalized;
                float against = Vector3.Dot(pair.Key.velocity, n);
                if (against < 0f) pair.Key.velocity -= n * against;
            }
            foreach (var j in live) j.currentForce = j.pull * (j.Body.mass / (dt * dt));
        }

        /// <summary>Closes the gap, split by inverse mass; true when it newly holds a body to an unmoved one.</summary>
        bool Solve(Dictionary<Rigidbody, Vector3> moved, HashSet<Rigidbody> settled)
        {
            var gap = ConnectedPoint - AnchorPoint;
            if (!Holds(ref gap)) return false;
            Rigidbody a = Body, b = body;
            float wa = Weight(a, settled), wb = b is null ? 0f : Weight(b, settled);
            if (wa + wb == 0f) return false;
            var toA = gap * (wa / (wa + wb));
            Move(a, toA, moved);
            pull += toA;
            if (wb > 0f) Move(b, toA - gap, moved);
            if (wa > 0f && wb > 0f) return false;
            return settled.Add(wa > 0f ? a : b);
        }

        /// <summary>A spring's pull: as Solve, each side being the bodies that hard joints hold together with its body.</summary>
        void Pull(List<Joint> live, Dictionary<Rigidbody, Vector3> pulled, HashSet<Rigidbody> settled)
        {
            var gap = ConnectedPoint - AnchorPoint;
            if (!Holds(ref gap)) return;
            var a = Held(Body, live, settled, out float wa);
            float wb = 0f;
            var b = body is null ? null : Held(body, live, settled, out wb);
            if (wa + wb == 0f) return;
            var toA = gap * (wa / (wa + wb));
            foreach (var r in a) Move(r, toA, pulled);
            pull += toA;
            if (wb > 0f) foreach (var r in b) Move(r, toA - gap, pulled);
        }

        /// <summary>The bodies hard joints hold together with r, and the group's inverse mass (0 if one can't move or is held to the world).</summary>
        static List<Rigidbody> Held(Rigidbody r, List<Joint> live, HashSet<Rigidbody> settled, out float weight)
        {
            var group = new List<Rigidbody> { r };
            bool fixedToWorld = false;
            for (int i = 0; i < group.Count; i++)
                foreach (var j in live)
                {
                    if (j is SpringJoint || !j.HoldsAny) continue;
                    if (j.Body == group[i] && j.body is null) fixedToWorld = true;
                    var other = j.Body == group[i] ? j.body : j.body == group[i] ? j.Body : null;
                    if (other != null && !group.Contains(other)) group.Add(other);
                }
            float mass = 0f;
            foreach (var g in group) mass += g.mass;
            weight = fixedToWorld || group.Exists(g => Weight(g, settled) == 0f) ? 0f : 1f / mass;
            return group;
        }

        /// <summary>Whether the joint holds along any axis.</summary>
        internal virtual bool HoldsAny => true;

        static float Weight(Rigidbody r, HashSet<Rigidbody> settled) =>
            r.isKinematic || !r.gameObject.activeInHierarchy || settled.Contains(r) ? 0f : 1f / r.mass;

        static void Move(Rigidbody r, Vector3 delta, Dictionary<Rigidbody, Vector3> moved)
        {
            r.transform.position += delta;
            moved[r] = moved.TryGetValue(r, out var sum) ? sum + delta : delta;
        }
    }

    public partial class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion yMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion zMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularXMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularYMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularZMotion { get; set; } = ConfigurableJointMotion.Free;
        public SoftJointLimit linearLimit { get; set; }
        public JointProjectionMode projectionMode { get; set; }
        public bool swapBodies { get; set; }

        /// <summary>Locked and limited axes (of the joint's own frame) are held; a limit, which the code never sets, is zero.</summary>
        internal override bool Holds(ref Vector3 gap)
        {
            var local = Quaternion.Inverse(transform.rotation) * gap;
            if (xMotion == ConfigurableJointMotion.Free) local.x = 0;
            if (yMotion == ConfigurableJointMotion.Free) local.y = 0;
            if (zMotion == ConfigurableJointMotion.Free) local.z = 0;
            gap = transform.rotation * local;
            return HoldsAny;
        }

        internal override bool HoldsAny => xMotion != ConfigurableJointMotion.Free || yMotion != ConfigurableJointMotion.Free || zMotion != ConfigurableJointMotion.Free;
    }

    public partial class SpringJoint : Joint
    {
        public float spring { get; set; } = 10f;
        public float minDistance { get; set; }
        public float maxDistance { get; set; }

        /// <summary>Holds only at or past maxDistance, pulling the anchors back to it.</summary>
        internal override bool Holds(ref Vector3 gap)
        {
            float d = gap.magnitude;
            if (d < maxDistance - 1e-4f) return false;
            gap = d > maxDistance ? gap * ((d - maxDistance) / d) : Vector3.zero;
            return true;
        }
    }

    public partial class HingeJoint : Joint { }
    public partial class FixedJoint : Joint { }
}
