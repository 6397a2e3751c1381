// Stand-in for Unity's Input System package: the current gamepad and its right stick.
namespace UnityEngine.InputSystem
{
    /// <summary>No device is read: there is no gamepad until a caller connects one.</summary>
    public class Gamepad
    {
        public static Gamepad current { get; private set; }
        public StickControl rightStick { get; } = new StickControl();

        Gamepad() { }

        /// <summary>For tests (not in the Input System): plugs a gamepad in; it becomes the current one.</summary>
        public static Gamepad Connect() => current = new Gamepad();
        /// <summary>For tests (not in the Input System): unplugs the current gamepad.</summary>
        public static void Disconnect() => current = null;
    }

    public class StickControl
    {
        Vector2 value;
        public Vector2 ReadValue() => value;
        /// <summary>For tests (not in the Input System): moves the stick.</summary>
        public void SetValue(Vector2 position) => value = position;
    }
}
