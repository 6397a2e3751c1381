/*
 * Steers a rigidbody toward a target while avoiding obstacles. In each physics step, when enabled
 * and given a target, it may refresh the steering direction. It then shifts the tail by the turn
 * angle, pushes the body along that direction and turns the child root toward it. A refresh
 * happens only after IsUpdateEnabled is set from outside. The refresh also sphere-casts ahead for
 * bait or lure colliders and raises OnLureHit. When an obstacle is hit, fanned candidate
 * directions are tried, and the chosen one is held for KeepDirectionDuration seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalAvoidance : MonoBehaviour {
   public event Action<RaycastHit> OnLureHit;
   [SerializeField] private float distance = 3;
   [SerializeField] private int rays = 3;
   [SerializeField] private float moveSpeed = 1f;
   [SerializeField] private float rotateSpeed = 4;
   [SerializeField] private float rotateDelay = .1f;
   [SerializeField] private Transform target;
   [SerializeField] private Transform root = null;
   [SerializeField] private LayerMask avoidanceLayerMask;
   [SerializeField] private LayerMask lureMask;
   [SerializeField] private float debugAngle = 280;
   [SerializeField] private Transform tailRag;

   private float keepDirectionTimer;

   private Rigidbody rb;
   private Vector3 moveDir;
   /// <summary>
   /// This one-slot buffer is shared by every instance and reused by each cast, so only one hit is
   /// kept per cast.
   /// </summary>
   private static RaycastHit[] hits = new RaycastHit[1];
   private static float baitCheckRadius = 0.5f;
   private static float lureCheckRadius = 3f;
   private static float lureCheckDistance = 10f;
   private Vector3 sensorDirection;

   public float MoveSpeed {
       get { return moveSpeed; }
       set { moveSpeed = value; }
   }

   public Transform TailRag {
       get { return tailRag; }
       set { tailRag = value; }
   }

   public Transform Target {
       get { return target; }
       set { target = value; }
   }

   public bool IsEnabled = true;

   private float keepDirectionDuration = 2f;
   private bool surfacePushAway = true;
   private bool bottomPushAway = true;
   /// <summary>
   /// With SurfacePushAway set, the test point sits 0.5 above the fish, so the fish counts as
   /// surfaced while still just below the water.
   /// </summary>
   private bool IsOnSurface => !GameWaterSystem.IsPositionUnderWater(transform.position + (SurfacePushAway ? Vector3.up * 0.5f : Vector3.zero));

   public bool SurfacePushAway {
       get { return surfacePushAway; }
       set { surfacePushAway = value; }
   }

   public bool BottomPushAway {
       get { return bottomPushAway; }
       set { bottomPushAway = value; }
   }

   public float KeepDirectionDuration {
       get { return keepDirectionDuration; }
       set { keepDirectionDuration = value; }
   }

   private void Start() {
       // The first child is the visual root; turning is applied to it, not to this transform.
       root = transform.GetChild(0);
       sensorDirection = transform.forward;
       rb = GetComponent<Rigidbody>();
       avoidanceLayerMask = LayerMask.GetMask("Default", "Terrain", "UnderwaterObject", "Bridges");
       lureMask = LayerMask.GetMask("BaitLure");

   }

   /// <summary>
   /// Moves the root's world rotation onto this transform and zeroes the root's local rotation,
   /// which leaves the visible orientation unchanged.
   /// </summary>
   public void ResetRoot() {
       transform.rotation = root.rotation;
       root.localEulerAngles = Vector3.zero;
   }

   private void FixedUpdate() {
       if (target == null) return;
       if (IsEnabled == false) return;

       Vector3 lastPosition = transform.position;

       moveDir = Vector3.zero;

       Raycasting();

       Quaternion targetRotation = sensorDirection == Vector3.zero ? transform.rotation : Quaternion.LookRotation(sensorDirection);

       float angle = Quaternion.Angle(root.rotation, targetRotation);
       Vector3 cross = Vector3.Cross(root.forward, sensorDirection);
       // The tail offset is the turn angle over 90, signed by side. For example, a 45 degree turn
       // to the left gives -0.5.
       float t = angle / 90;
       Vector3 tailPos = tailRag.localPosition;
       tailPos.x = cross.y < 0 ? -t : t;
       tailRag.localPosition = tailPos;

       rb.AddForce(sensorDirection * MoveSpeed, ForceMode.Acceleration);
       root.rotation = Quaternion.Lerp(root.rotation, targetRotation, Time.deltaTime * rotateSpeed);

       float distance = Vector3.Distance(transform.position, lastPosition);
   }

   private void Raycasting() {
       UpdateRaycasting();
   }

   public bool IsUpdateEnabled = false;

   private void UpdateRaycasting() {
       // Each request gives one refresh, because the flag is cleared here and must be set again.
       if (IsUpdateEnabled == false) return;
       IsUpdateEnabled = false;

       sensorDirection = GetPassageDirection();
       Debug.DrawLine(transform.position, transform.position + sensorDirection, Color.yellow);

       // The narrow cast reports any tagged hit. The wide cast runs only if the narrow one finds
       // nothing, and it reports only colliders that have an FLure.
       if (Physics.SphereCastNonAlloc(transform.position, baitCheckRadius, root.forward, hits, lureCheckDistance, lureMask) > 0) {
           if (hits[0].transform.CompareTag("BaitLure")) {
               OnLureHit?.Invoke(hits[0]);
           }
       }
       else if(Physics.SphereCastNonAlloc(transform.position, lureCheckRadius, root.forward, hits, lureCheckDistance, lureMask) > 0)
       {
           if (hits[0].transform.CompareTag("BaitLure") && hits[0].collider.GetComponent<FLure>() != null) {
               OnLureHit?.Invoke(hits[0]);
           }
       }
   }

   private Vector3 GetPassageDirection() {
       Vector3 dir = this.target.position - transform.position;

        Vector3 toTargetForward = dir.normalized;
        // The probe length is the larger of distance and speed, capped at 70% of the range to the
        // target. For example, distance 3, speed 1 and a target 2 away give 1.4.
        float targetDistance = Vector3.Distance(this.target.position, transform.position) * 0.7f;

        float _distance = Mathf.Max(distance, MoveSpeed);
        _distance = Mathf.Min(_distance, targetDistance);

        Vector3 rayDir = toTargetForward;

        Vector3 hitNormal = Vector3.zero;
        Vector3 hitPoint = Vector3.zero;

        // While the timer lies in the future, the last direction is reused without probing.
        if (Time.time - keepDirectionTimer >= 0) {
            bool forwardHit = RaycastForObstacles(toTargetForward, _distance, out hitNormal, out hitPoint);

            bool bottomHit = false;

            if (!forwardHit) {
                // The downward probe is 0.3 long with BottomPushAway and 0.05 without, and never
                // longer than the capped target distance.
                float checkDistanceBottom = Mathf.Min(bottomPushAway ? .3f : .05f, targetDistance);
                bottomHit = RaycastForObstacles(-Vector3.up, checkDistanceBottom, out hitNormal, out hitPoint);
            }

            if (forwardHit || bottomHit) {
                // The axis must not be parallel to the normal, or the cross product would vanish,
                // so near-vertical normals use right instead.
                Vector3 up = Mathf.Abs(Vector3.Dot(hitNormal, Vector3.up)) < .99f ? Vector3.up : Vector3.right;
                Vector3 perpendicular = Vector3.Cross(up, hitNormal).normalized;

                List<Vector3> dirList = new List<Vector3>();

                void AddDirectionsAround(float angle) {
                    for (int i = 0; i < 4; i++) {
                        Vector3 dir1 = hitNormal;
                        dir1 = Quaternion.AngleAxis(angle, perpendicular) * dir1;
                        // Tilts the normal by the angle, then spins it about the normal in 90
                        // degree steps, which gives four directions on a cone.
                        dir1 = Quaternion.AngleAxis(90 * i, hitNormal) * dir1;
                        dir1.Normalize();
                        dirList.Add(dir1);
                    }
                }

                //first the hit normal
                dirList.Add(hitNormal);

                //second several directions 30 degres from normal
                AddDirectionsAround(30);

                //finnaly all the directions 70 degres from normal
                AddDirectionsAround(70);

                // Candidates are ordered by how closely they face the target, so the first clear
                // one is the most target-ward.
                dirList.Sort((a, b) => {
                    float aDot = Vector3.Dot(toTargetForward, a);
                    float bDot = Vector3.Dot(toTargetForward, b);
                    return bDot.CompareTo(aDot);
                });

                foreach (Vector3 dir1 in dirList) {
                    if (RaycastForObstacles(dir1, _distance, out hitNormal, out hitPoint)) continue;

                    rayDir = dir1;
                    break;
                }

                // The timer starts only after a hit, so open water is probed on every refresh.
                keepDirectionTimer = Time.time + KeepDirectionDuration;
            }
        }
        else {
            rayDir = sensorDirection;
        }

        if (IsOnSurface) {
            // At the surface, a heading 3 units along the flattened forward and 1 down replaces
            // the result when that way is clear.
            hitPoint = new Vector3(root.forward.x, 0, root.forward.z);
            hitPoint = hitPoint.normalized * 3 + Vector3.down;
            Vector3 surfaceDir = hitPoint.normalized;

            if (!RaycastForObstacles(surfaceDir, _distance, out hitPoint, out hitNormal)) {
                rayDir = surfaceDir;
            }
        }

       return rayDir;
   }

   private bool RaycastForObstacles(Vector3 direction, float maxDistance, out Vector3 hitNormal, out Vector3 hitPoint, float originBackwardOffset = .3f) {
       // The origin is pulled back by the offset and the length is extended by it, so obstacles
       // touching the fish are still found.
       Vector3 origin = -direction * originBackwardOffset + transform.position;
       maxDistance += originBackwardOffset;

       bool hit = Physics.RaycastNonAlloc(origin, direction, hits, maxDistance, avoidanceLayerMask) > 0;

       if (hit) {
           hitNormal = hits[0].normal;
           hitPoint = hits[0].point;

           return hit;
       }

       hitNormal = Vector3.zero;
       hitPoint = Vector3.zero;
       return hit;
   }
}
