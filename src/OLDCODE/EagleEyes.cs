using UnityEngine;

namespace OLDCODE
{
    /// <summary>
    /// The old eagle-eye fish view: isFishView while it is open, and the camera field of view to
    /// return to, which the display settings keep up to date.
    /// </summary>
    public class EagleEyes : MonoBehaviour
    {
        public bool isFishView;
        public float startCameraFov;
    }
}
