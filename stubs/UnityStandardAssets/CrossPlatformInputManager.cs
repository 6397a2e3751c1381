// Stand-in for Unity Standard Assets' CrossPlatformInput: virtual axes and buttons set by name.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>No device is read: axes and button presses are set by name, as the package's virtual controls do.</summary>
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> pressedFrames = new Dictionary<string, int>();

        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        /// <summary>True in the frame after the one in which SetButtonDown was called, as in the package.</summary>
        public static bool GetButtonDown(string name) => pressedFrames.TryGetValue(name, out var f) && Time.frameCount - f == 1;

        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetButtonDown(string name) => pressedFrames[name] = Time.frameCount;
    }
}
