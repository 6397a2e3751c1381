// Stand-in for Unity Standard Assets' CrossPlatformInput: virtual axes and buttons read by name.
namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>No device is read and no virtual control is on screen: every axis is at rest and no button is pressed.</summary>
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => 0f;
        public static bool GetButtonDown(string name) => false;
    }
}
