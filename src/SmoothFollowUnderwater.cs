using UnityEngine;

/// <summary>
/// The underwater camera: it eases to Distance from the followed object and looks at it. It
/// follows target when one is set, otherwise the lure or hook of currentRod.
/// </summary>
public class SmoothFollowUnderwater : MonoBehaviour
{
    public Transform target;
    public FRod currentRod;
    public float Distance = 1.5f;
    public float SmoothSpeed = 5f;

    void LateUpdate()
    {
        Transform followed = target;
        if (!followed && currentRod && currentRod.LureHookWaterDisplacement)
            followed = currentRod.LureHookWaterDisplacement.transform;
        if (!followed)
            return;

        // Keeps the current bearing to the followed object, so the camera trails it.
        Vector3 desired = followed.position + (transform.position - followed.position).normalized * Distance;
        transform.position = Vector3.Lerp(transform.position, desired, SmoothSpeed * Time.deltaTime);
        transform.LookAt(followed);
    }
}
