// Stand-in for Unity's Input System package: the current gamepad and its right stick.
namespace UnityEngine.InputSystem
{
    /// <summary>No device is read: there is no gamepad.</summary>
    public class Gamepad
    {
        public static Gamepad current => null;
        public StickControl rightStick { get; } = new StickControl();
    }

    public class StickControl
    {
        public Vector2 ReadValue() => Vector2.zero;
    }
}
