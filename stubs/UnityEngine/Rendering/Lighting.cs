// Stand-in for the Unity engine's Light, WindZone, RenderSettings and QualitySettings: the values set are kept;
// nothing is lit or drawn.

namespace UnityEngine
{
    public enum LightType { Point = 2 }
    public enum LightShadows { None }
    public enum RenderingPath { Forward = 1 }

    public partial class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float bounceIntensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public LightShadows shadows { get; set; }
    }

    public partial class WindZone : Component
    {
        public float windMain { get; } = 1f;
        public float windTurbulence { get; } = 1f;
    }

    public static partial class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
    }

    /// <summary>The quality levels of the project's settings are not known: a level is kept as set.</summary>
    public static partial class QualitySettings
    {
        static int level;
        public static int vSyncCount { get; set; } = 1;
        public static int masterTextureLimit { get; set; }
        public static float shadowDistance { get; set; } = 150f;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }
}
