// The underwater camera: follows the tackle of the current rod (or a given target) at a distance and
// keeps looking at it.
using UnityEngine;

public class SmoothFollowUnderwater : MonoBehaviour
{
    public Transform target;
    [HideInInspector] public FRod currentRod;
    [SerializeField] private float distance = 1.5f;
    [SerializeField] private float smoothTime = 0.3f;
    private Vector3 velocity;

    private void LateUpdate()
    {
        if (currentRod)
        {
            target = currentRod.LureHookWaterDisplacement.transform;
        }
        if (!target) return;

        // The camera stays on its own side of the target, at the set distance on the level.
        Vector3 away = transform.position - target.position;
        away.y = 0f;
        if (away.sqrMagnitude < 1e-6f)
        {
            away = -target.forward;
        }
        Vector3 wanted = target.position + away.normalized * distance;
        transform.position = Vector3.SmoothDamp(transform.position, wanted, ref velocity, smoothTime);
        transform.LookAt(target);
    }
}
