// Placeholders for engine types written in parallel by other helpers (deleted at merge): only what this branch's
// stand-ins need in order to build.
namespace UnityEngine
{
    public partial class Camera : Behaviour { }
    public partial class AudioSource : Behaviour { public float volume { get; set; } public float pitch { get; set; } }
}

namespace UnityEngine.Events
{
    public partial class UnityEvent<T0, T1>
    {
        public void AddListener(UnityAction<T0, T1> call) { }
        public void Invoke(T0 arg0, T1 arg1) { }
    }
}

namespace UnityEngine
{
    public partial class Texture2D : Object { public int width => 0; public int height => 0; }
}
