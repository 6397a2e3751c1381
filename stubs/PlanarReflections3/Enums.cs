// Stand-in for Planar Reflections 3 (reflection renderer): the setting types of its reflection settings.
namespace PlanarReflections3
{
    public enum ResolutionMode { }
    public enum ReflectionClipMode { }
    public enum PostFXSettingsMode { }
}
