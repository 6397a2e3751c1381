// Stand-in for the Unity engine's joints (Configurable, Spring, Hinge, Fixed): the connected body and the settings
// the code gives them are kept. No joint is solved, so a joint carries no force.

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
        public Rigidbody connectedBody { get; set; }
        public Vector3 anchor { get; set; }
        public Vector3 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
        public bool enableCollision { get; set; }
        public Vector3 axis { get; set; } = Vector3.right;
        /// <summary>The force the joint applies; the stand-in solves no joint, so there is none.</summary>
        public Vector3 currentForce => Vector3.zero;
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
    }

    public partial class SpringJoint : Joint
    {
        public float spring { get; set; } = 10f;
        public float minDistance { get; set; }
        public float maxDistance { get; set; }
    }

    public partial class HingeJoint : Joint { }
    public partial class FixedJoint : Joint { }
}
