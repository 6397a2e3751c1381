/*
 * Swings a door between a closed and an open Y rotation, easing toward whichever target the open
 * flag selects on every frame. Pressing F casts a ray from the camera through the mouse. If the
 * ray hits anything tagged Door within RayDistance while this object lies within maxD of that hit,
 * the flag toggles.
 */
using UnityEngine;

public class DoorOpenNew : MonoBehaviour
{
    public Camera cam;
    Ray ray;
    public bool open;
    public float smooth = 1.0f;
    public float angle = 90.0f;
    public float RayDistance = 1.7f;

    public float maxD = 1.7f;

    private Quaternion start;
    private Quaternion end;

    void Start()
    {
        // The closed pose keeps the starting X and Z tilt with Y zeroed. The open pose uses
        // -angle, so -90 degrees by default.
        start = Quaternion.Euler(transform.rotation.eulerAngles.x, 0, transform.rotation.eulerAngles.z);
        end = Quaternion.Euler(transform.rotation.eulerAngles.x, -angle, transform.rotation.eulerAngles.z);
    }
    void Update()
    {
        if (open)
        {
            // The Slerp factor is a fraction of the remaining turn, so the door slows as it closes
            // in. At 60 fps with smooth 1, each frame covers about 1.7% of what is left.
            transform.rotation = Quaternion.Slerp(transform.rotation, end, Time.deltaTime * smooth);
        }
        else
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, start, Time.deltaTime * smooth);
        }

        if (Input.GetKeyDown("f"))
        {
            ray = cam.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, RayDistance))
            {
                if (hit.transform.tag == "Door")
                {

                    // Each door with this script checks its own distance to the hit, so only doors
                    // near the clicked Door-tagged object toggle.
                    if (Vector3.Distance(hit.transform.position, transform.position) < maxD)
                        open = !open;
                }
            }
        }
    }

}
