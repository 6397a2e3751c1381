// Stand-in for the Unity engine's legacy Input: keys, mouse buttons (KeyCode.Mouse0...), virtual buttons, axes,
// mouse position, scroll and touches, read from a state that a caller sets through the Set... methods below.
// Keys and buttons stay held until released and axes keep their value until set again; the "this frame" parts
// (went down, went up, scroll delta, touches) are cleared at the end of every frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Ended = 3 }

    public partial struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static partial class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<string> buttonsHeld = new HashSet<string>(), buttonsDown = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchList = new Touch[0];

        static Input()
        {
            FrameLoop.FrameEnded += () => { down.Clear(); up.Clear(); buttonsDown.Clear(); mouseScrollDelta = Vector2.zero; touchList = new Touch[0]; };
        }

        /// <summary>Presses or releases a key or mouse button (KeyCode.Mouse0 for the left button).</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) { if (held.Add(key)) down.Add(key); }
            else if (held.Remove(key)) up.Add(key);
        }
        /// <summary>Presses or releases a virtual button of the input settings, such as "Jump".</summary>
        public static void SetButton(string buttonName, bool pressed)
        {
            if (!pressed) buttonsHeld.Remove(buttonName);
            else if (buttonsHeld.Add(buttonName)) buttonsDown.Add(buttonName);
        }
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetMousePosition(Vector3 position) => mousePosition = position;
        public static void SetMouseScrollDelta(Vector2 delta) => mouseScrollDelta = delta;
        public static void SetTouches(params Touch[] touches) => touchList = touches ?? new Touch[0];

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(string name) => GetKey(KeyOf(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyOf(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyOf(name));
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        /// <summary>The key of an input-settings key name: "a", "1", "space", "left shift" and so on.</summary>
        static KeyCode KeyOf(string name)
        {
            if (name != null && name.Length == 1 && name[0] >= '0' && name[0] <= '9') return KeyCode.Alpha0 + (name[0] - '0');
            if (name != null && name.Length == 1 && char.IsLetter(name[0])) return KeyCode.A + (char.ToLowerInvariant(name[0]) - 'a');
            if (name != null && System.Enum.TryParse(name.Replace(" ", ""), true, out KeyCode key) && !char.IsDigit(name[0])) return key;
            throw new System.ArgumentException("Input Key named: " + name + " is unknown");
        }
        public static bool anyKeyDown => down.Count > 0 || buttonsDown.Count > 0;
        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static int touchCount => touchList.Length;
    }
}
