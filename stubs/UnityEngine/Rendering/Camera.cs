// Stand-in for the Unity engine's Camera: the main camera, its settings, and the perspective projection between
// world, viewport and screen points (Screen's size). Nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        const float nearClipPlane = 0.3f;

        /// <summary>The first enabled camera tagged MainCamera in the scenes.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public float fieldOfView { get; set; } = 60f;
        public int cullingMask { get; set; } = -1;
        /// <summary>The viewport part of the screen the camera draws into (0 to 1).</summary>
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        float TanHalfFov => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        float Aspect => rect.height * Screen.height == 0 ? 1f : rect.width * Screen.width / (rect.height * Screen.height);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (p.z == 0) return new Vector3(0.5f, 0.5f, 0);
            return new Vector3(0.5f + p.x / (p.z * TanHalfFov * Aspect) * 0.5f, 0.5f + p.y / (p.z * TanHalfFov) * 0.5f, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
        }

        /// <summary>The ray from the near plane through a screen point.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float vx = rect.width == 0 ? 0 : (pos.x / Screen.width - rect.x) / rect.width;
            float vy = rect.height == 0 ? 0 : (pos.y / Screen.height - rect.y) / rect.height;
            var local = new Vector3((vx * 2f - 1f) * TanHalfFov * Aspect, (vy * 2f - 1f) * TanHalfFov, 1f);
            var dir = transform.rotation * local;
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }
    }
}
