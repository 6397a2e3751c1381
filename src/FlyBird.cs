/*
 * Moves the object forward at its current speed every frame while turning toward a random waypoint
 * around its start position. Within 1 unit of the waypoint, it picks a new waypoint and a new
 * speed.
 */
using UnityEngine;

public class FlyBird : MonoBehaviour
{
    //waypoint
    public float normalSpeed = 1f;
    public float minHeightFly = 5;
    public float maxHeightFly = 15;
    public float range = 20;

    Vector3 startPosition;
    Vector3 dstPoint;

    private float currSpeed = 1;

    // Start is called before the first frame update
    void Start()
    {
        startPosition = transform.position;
        RandomDstPoint();
        currSpeed = normalSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.forward * Time.deltaTime * currSpeed);

        Vector3 _direction = (dstPoint - transform.position);
        // LookRotation needs a non-zero direction, so the frame ends early when the object sits
        // exactly on the waypoint.
        if (_direction == Vector3.zero)
            return;
        // Scaling by deltaTime keeps the direction, so the look rotation points straight at the
        // waypoint.
        Quaternion _lookRotation = Quaternion.LookRotation(_direction * Time.deltaTime);
        // Faster flight also turns faster. At speed 2 the Slerp factor is 3 × deltaTime.
        transform.rotation = Quaternion.Slerp(transform.rotation, _lookRotation, Time.deltaTime * (1 + currSpeed)); //over time

        if (Vector3.Distance(transform.position, dstPoint) < 1)
        {
            RandomDstPoint();
        }
    }

     void RandomDstPoint ()
    {
        // The horizontal offset lies within range of the start. Height is then replaced by start
        // height plus 5 to 15.
        dstPoint = startPosition + Random.insideUnitSphere * range;
        dstPoint.y = startPosition.y + Random.Range(minHeightFly, maxHeightFly);
        // Each new leg adds 0 to 3 to the base speed.
        currSpeed = normalSpeed + Random.Range(0f, 3f);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, range);
    }
}
