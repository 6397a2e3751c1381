// Stand-in for the Unity engine's legacy Input: keys and mouse buttons (KeyCode.Mouse0...), read from a state that a
// caller sets through SetKey below, and virtual buttons of the input settings ("Jump"...) pressed by name through SetButton.
// A key or button stays held until released; "went down" and "went up" are cleared at the end of every frame, and so are
// the GUI key events keys make (mouse buttons make none). Every axis is at rest, the mouse stays at the origin and no touch comes.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Ended = 3 }

    public partial struct Touch
    {
        public Vector2 position { get; }
        public TouchPhase phase { get; }
    }

    public static partial class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<Event> keyEvents = new List<Event>();
        static readonly HashSet<string> heldButtons = new HashSet<string>(), downButtons = new HashSet<string>();

        static Input()
        {
            FrameLoop.FrameEnded += () => { down.Clear(); up.Clear(); keyEvents.Clear(); downButtons.Clear(); };
        }

        /// <summary>Presses or releases a key or mouse button (KeyCode.Mouse0 for the left button).</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) { if (held.Add(key)) { down.Add(key); KeyEvent(EventType.KeyDown, key); } }
            else if (held.Remove(key)) { up.Add(key); KeyEvent(EventType.KeyUp, key); }
        }

        /// <summary>Presses or releases a virtual button of the input settings by its name ("Jump").</summary>
        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed) { if (heldButtons.Add(buttonName)) downButtons.Add(buttonName); }
            else heldButtons.Remove(buttonName);
        }

        static void KeyEvent(EventType type, KeyCode key)
        {
            if (key < KeyCode.Mouse0 || key > KeyCode.Mouse6) keyEvents.Add(new Event { type = type, keyCode = key });
        }

        /// <summary>The events OnGUI is sent this frame: a layout event before each key event, in the order they came, and before the repaint.</summary>
        internal static Event[] GuiEvents()
        {
            var events = new List<Event>();
            foreach (var e in keyEvents) { events.Add(new Event()); events.Add(e); }
            events.Add(new Event());
            events.Add(new Event { type = EventType.Repaint });
            return events.ToArray();
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(string name) => GetKey(KeyOf(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyOf(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyOf(name));
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);
        public static bool GetButtonDown(string buttonName) => downButtons.Contains(buttonName);
        public static float GetAxis(string axisName) => 0f;
        /// <summary>The key of an input-settings key name: "a", "1", "space", "left shift" and so on.</summary>
        static KeyCode KeyOf(string name)
        {
            if (name != null && name.Length == 1 && name[0] >= '0' && name[0] <= '9') return KeyCode.Alpha0 + (name[0] - '0');
            if (name != null && name.Length == 1 && char.IsLetter(name[0])) return KeyCode.A + (char.ToLowerInvariant(name[0]) - 'a');
            if (name != null && System.Enum.TryParse(name.Replace(" ", ""), true, out KeyCode key) && !char.IsDigit(name[0])) return key;
            throw new System.ArgumentException("Input Key named: " + name + " is unknown");
        }
        public static bool anyKeyDown => down.Count > 0;
        public static Vector3 mousePosition => Vector3.zero;
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static Touch[] touches => new Touch[0];
        public static int touchCount => 0;
    }
}
