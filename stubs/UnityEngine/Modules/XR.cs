// Stand-in for the Unity engine's XR subsystems: no XR display is present, so the queries find none.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class SubsystemManager
    {
        public static void GetSubsystemDescriptors<T>(List<T> descriptors) => descriptors.Clear();
        public static void GetInstances<T>(List<T> subsystems) => subsystems.Clear();
    }
}

namespace UnityEngine.XR
{
    public partial class XRDisplaySubsystemDescriptor { }

    public partial class XRDisplaySubsystem
    {
        public bool running { get; }
    }
}
