// Stand-in for the Unity engine's Screen and Cursor: a 1920x1080 window at 60 Hz unless the code sets another
// resolution; the cursor's state is kept. Nothing is shown.

namespace UnityEngine
{
    public static partial class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        static int refreshRate = 60;
        public static bool fullScreen { get; set; } = true;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = refreshRate };
        /// <summary>The resolutions the display offers: the stand-in's display offers its current one.</summary>
        public static Resolution[] resolutions => new[] { currentResolution };
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
            if (preferredRefreshRate > 0) refreshRate = preferredRefreshRate;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }
    public enum CursorMode { Auto }

    public static partial class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }
}
