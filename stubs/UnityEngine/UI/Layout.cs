// Stand-in for the Unity engine's UI layout and scrolling (UnityEngine.UI): ScrollRect, LayoutRebuilder. No layout is computed.

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        float vertical = 1f;
        /// <summary>0 is the bottom, 1 the top; the content stays within its bounds.</summary>
        public float verticalNormalizedPosition { get => vertical; set => vertical = Mathf.Clamp01(value); }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
