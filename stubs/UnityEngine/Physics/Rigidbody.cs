// Stand-in for the Unity engine's Rigidbody: its values, forces changing the velocity, and a fixed step that moves
// a non-kinematic body by its velocities (and gravity where useGravity is set), then solves the joints (Joints.cs).
// No contacts are solved.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum CollisionDetectionMode { ContinuousDynamic = 2 }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112,
    }

    public partial class Rigidbody : Component
    {
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static Rigidbody() { FrameLoop.FixedStep += StepAll; }
        public Rigidbody() { bodies.Add(this); }

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public Vector3 centerOfMass { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation;
            set => constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation;
        }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void MoveRotation(Quaternion rot) => transform.rotation = rot;

        /// <summary>Changes the velocity as the mode says; a force acts over one fixed step. No effect on a kinematic body.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) velocity += Change(force, mode);
        }
        /// <summary>As AddForce for the angular velocity, the body's inertia taken as its mass about each axis.</summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) angularVelocity += Change(torque, mode);
        }
        Vector3 Change(Vector3 v, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return v * (Time.fixedDeltaTime / mass);
                case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
                case ForceMode.Impulse: return v / mass;
                default: return v;
            }
        }

        static void StepAll()
        {
            bodies.RemoveAll(b => b.isDestroyed);
            foreach (var b in bodies.ToArray())
                if (!b.isKinematic && b.gameObject != null && b.gameObject.activeInHierarchy) b.Step(Time.fixedDeltaTime);
            Joint.SolveAll(Time.fixedDeltaTime);
        }

        void Step(float dt)
        {
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            var w = angularVelocity * Mathf.Clamp01(1f - angularDrag * dt);
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
            angularVelocity = w;
            transform.position += velocity * dt;
            float angle = w.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0) transform.rotation = Quaternion.AngleAxis(angle, w.normalized) * transform.rotation;
        }
    }
}
