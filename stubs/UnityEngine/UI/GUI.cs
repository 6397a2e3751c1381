// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUISkin, GUIStyle, GUIContent, Event, GUIUtility) used by OnGUI panels.
// Nothing is drawn: a button is never pressed, a toggle and a slider give back the value passed in. The only input is the
// keys of the frame (Input.SetKey), handed to OnGUI as key events.
namespace UnityEngine
{
    public enum EventType { KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

    /// <summary>The GUI event being processed: a key that went down or up this frame, a layout or a repaint event.</summary>
    public class Event
    {
        public static Event current { get; internal set; } = new Event();
        public EventType type { get; internal set; } = EventType.Layout;
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
        public KeyCode keyCode { get; internal set; }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class GUIStyle
    {
        /// <summary>No font is loaded, so text takes no room.</summary>
        public Vector2 CalcSize(GUIContent content) => Vector2.zero;
    }

    public sealed class GUISkin
    {
        public GUIStyle label { get; } = new GUIStyle();
    }

    /// <summary>Text handed to a style to measure; nothing is measured, so it is not kept.</summary>
    public class GUIContent
    {
        public GUIContent(string text) { }
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
        public static bool Button(Rect position, string text) => false;
        public static bool Toggle(Rect position, bool value, string text) => value;
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => value;
    }
}
