// Stand-in for Unity's post-processing package: volumes with a profile of effect settings, and the camera layer's
// anti-aliasing mode. Settings are kept; no image is processed.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public partial class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
    }

    public partial class DepthOfField : PostProcessEffectSettings { }
    public partial class Bloom : PostProcessEffectSettings { }
    public partial class ChromaticAberration : PostProcessEffectSettings { }
    public partial class AmbientOcclusion : PostProcessEffectSettings { }

    public partial class PostProcessProfile : ScriptableObject
    {
        /// <summary>The profile's effects, as its asset lists them.</summary>
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            foreach (var s in settings)
                if (s is T t) { outSetting = t; return true; }
            outSetting = null;
            return false;
        }
    }

    public partial class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile { get; }
    }

    public partial class PostProcessLayer : MonoBehaviour
    {
        public enum Antialiasing { }
        public Antialiasing antialiasingMode { get; set; }
    }
}
