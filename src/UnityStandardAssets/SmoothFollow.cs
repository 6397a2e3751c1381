// The game's copy of the smooth-follow camera: trails the target at a distance and height, turning
// with it, and looks at it.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {
        public enum ViewMode
        {
            ThirdPerson,
            FishView
        }

        public Transform target;
        [HideInInspector] public ViewMode viewMode;
        [SerializeField] private float distance = 10f;
        [SerializeField] private float height = 5f;
        [SerializeField] private float rotationDamping = 3f;
        [SerializeField] private float heightDamping = 2f;

        private void LateUpdate()
        {
            // With no target the camera stays where it is and does not look anywhere.
            if (!target) return;

            // Damping times deltaTime is the share of the gap closed each frame: at 60 fps a
            // rotationDamping of 3 closes 5% of the yaw gap per frame, so the camera swings round
            // behind the target instead of snapping.
            float rotationAngle = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
            float currentHeight = Mathf.Lerp(transform.position.y, target.position.y + height, heightDamping * Time.deltaTime);

            // The camera sits distance behind the target along the damped yaw only, so the
            // target's pitch and roll never tilt it, and y is then replaced by the damped height.
            Vector3 position = target.position - Quaternion.Euler(0f, rotationAngle, 0f) * Vector3.forward * distance;
            position.y = currentHeight;
            transform.position = position;
            transform.LookAt(target);
        }
    }
}
