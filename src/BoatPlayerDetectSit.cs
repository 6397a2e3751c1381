/*
 * Tests and clamps world positions against the inside of this object's box collider, shrunk on
 * every side by a margin. Both methods convert the point to local space and compare it with half
 * the box size, so they rely on the two conditions Start checks: a box centered at the origin and
 * a world scale of 1.
 */
using UnityEngine;

public class BoatPlayerDetectSit : MonoBehaviour
{
    [SerializeField] private Boat boat;
    [SerializeField] private BoxCollider boxCollider;
    /// <summary>
    /// Passes only when every axis is within half-size minus margin. If the margin reaches a
    /// half-size, the bound turns negative and every point fails.
    /// </summary>
    public bool CheckPosition(Vector3 position, float margin = 0.1f)
    {
        Vector3 localPos = transform.InverseTransformPoint(position);

        Vector3 halfExtents = boxCollider.size * 0.5f;

        return Mathf.Abs(localPos.x) <= (halfExtents.x - margin) && Mathf.Abs(localPos.y) <= (halfExtents.y - margin) && Mathf.Abs(localPos.z) <= (halfExtents.z - margin);
    }
    public Vector3 GetCorrection(Vector3 position, float margin = 0.1f)
    {
        Vector3 localPos = transform.InverseTransformPoint(position);

        Vector3 halfExtents = boxCollider.size * 0.5f;

        // Clamping each local axis moves an outside point onto the shrunk box and leaves an inside
        // point unchanged. For example, a size of 2 with a margin of 0.1 limits each axis to -0.9
        // to 0.9.
        localPos.x = Mathf.Clamp(localPos.x, -halfExtents.x + margin, halfExtents.x - margin);
        localPos.y = Mathf.Clamp(localPos.y, -halfExtents.y + margin, halfExtents.y - margin);
        localPos.z = Mathf.Clamp(localPos.z, -halfExtents.z + margin, halfExtents.z - margin);

        return transform.TransformPoint(localPos);
    }
    private void Start()
    {
        if (boxCollider == null) boxCollider = GetComponent<BoxCollider>();
        boxCollider.isTrigger = true;

        if(boxCollider.center != Vector3.zero)Debug.LogError("BoatPlayerDetectSit BoxCollider center is not set to (0,0,0)");

        if (transform.lossyScale != Vector3.one)
            Debug.LogError("BoatPlayerDetectSit scale must be 1");
    }
}
