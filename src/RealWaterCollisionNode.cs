using UnityEngine;

/// <summary>
/// Casts a ray down from this node, and where it hits the object named "RealWater Plane" fast
/// enough, turns the hit's texture coordinate into a grid cell and disturbs the water there. With
/// ExtrapolateInput on, each hit is joined to the previous one by a line of disturbed cells.
/// </summary>
public class RealWaterCollisionNode : MonoBehaviour
{
   [HideInInspector] public float XCoord;
   [HideInInspector] public float YCoord;
   [HideInInspector] public bool Colliding;
   [HideInInspector] public bool CheckWaterCollision = true;
   [HideInInspector] public int HitPlaneID;
   public GameObject ParentCollider;
   public enum Objecttype {
      RigidBody,
      CharacterController
   }
   [Tooltip("Is the collider a Rigidbody or a Character controller?")]
   public Objecttype ObjectType;
   [Tooltip("Force Multiplier")] [Range(0.01f, 1)] public float InputForce = 1;
   [Tooltip("Only check for collisions if the collider velocity exceeds this value")] public float VelocityLimit = 0.05f;
   [Tooltip("Raycast origin position offset.")] public Vector3 RaycastOffset = new Vector3(0, 0.8f, 0);
   public float RaycastLength = 1f;
   [Tooltip("Extrapolates between input points, allows for smoother more consistent input.")]
   public bool ExtrapolateInput = true;
   [HideInInspector] public float collisionCheckFrequency = 60;
   [Tooltip("Disables the visibility check so water collider will always check for collisions even when not visible.")] public bool FirstPersonMode;
   [Tooltip("Enables collision logging and ray drawing in the inspector. Also removes the velocity limitation.Very useful for Setup.")] public bool DebugMode;
   bool IsCharController;
   bool IsRigidbody;
   CharacterController controller;
   RaycastHit Hit;
   /// <summary>
   /// x1/y1 and x2/y2 keep the two line ends between calls, and Plane1/Plane2 keep the instance IDs
   /// of the colliders they were hit on.
   /// </summary>
   int x1, x2, y1, y2, Plane1, Plane2;
   /// <summary>
   /// Scaled by InputForce (0.01 to 1), so the force sent is 180000 to 18000000.
   /// </summary>
   int BaseForce = 18000000;
   [HideInInspector] public bool Visible = true;
   bool FirstPoint = true;
   bool FirstClick = true;
   bool FirstRun = true;
   /// <summary>
   /// Static, so it is shared by every node. While it is true, each node's Update sets FirstClick,
   /// so no node joins its next hit to a point from before the reset.
   /// </summary>
   public static bool Reseting;
   int deltax, deltay, xinc1, xinc2, yinc1, yinc2, denominator, numerator, numadd, NumberOfPoints;
   float ZPositionCurrent;
   float XPositionCurrent;
   float ZPositionPrevious;
   float XPositionPrevious;

   private void Start() {
      switch (ObjectType) {
        case Objecttype.RigidBody:
            IsRigidbody = true;
            break;
        case Objecttype.CharacterController:
            IsCharController = true;
            controller = ParentCollider.GetComponent<CharacterController>();
            break;
      }
      if (DebugMode) {
        // A speed magnitude is never negative, so with -1 every hit passes the velocity test.
        VelocityLimit = -1;
      }
      //This checks visibility every 0.2 seconds and stops collision checks if the player can not see the collider.
      //This helps limit the amount of collision checks being made by the collider.
      if (!FirstPersonMode && !DebugMode) {
         InvokeRepeating("VisibilityCheck", 0.001f, 0.2f);
      }
      //These two methods along with the variable ZPositionCurrent and XPositionCurrent check the fluctuations in the collider position.
      //This is useful in limiting the number of collision checks while the player is not moving. And helps ignore and small fluctuations in
      //movement.
      InvokeRepeating("PositionCheck1", 0.001f, 0.033333333f);
   }
   
    void Update() {
    
        if (Reseting) {
            FirstClick = true;
        }
    
        // PositionCheck2 overwrites these before it compares them, so its comparison uses only
        // this node's rounded position.
        ZPositionCurrent = ParentCollider.gameObject.transform.position.z;
        XPositionCurrent = ParentCollider.gameObject.transform.position.x;

    }
   /// <summary>
   /// Positions are rounded to 0.1 units. 3.11 and 3.14 both give 3.1 and count as standing still,
   /// while 3.14 to 3.16 (3.1 to 3.2) counts as movement.
   /// </summary>
   void PositionCheck1() {
      ZPositionPrevious = Mathf.Round(transform.position.z * 10.0f) / 10.0f;
      XPositionPrevious = Mathf.Round(transform.position.x * 10.0f) / 10.0f;
      // Each call queues one comparison a second later. With the 30 Hz repeat, many comparisons
      // are pending at once, and CheckWaterCollision follows whichever runs last.
      StartCoroutine(PositionCheck2Later(ZPositionPrevious, XPositionPrevious));
   }
   private System.Collections.IEnumerator PositionCheck2Later(float z, float x) {
      yield return new WaitForSeconds(1);
      ZPositionPrevious = z;
      XPositionPrevious = x;
      PositionCheck2();
   }
   void PositionCheck2() {
      ZPositionCurrent = Mathf.Round(transform.position.z * 10.0f) / 10.0f;
      XPositionCurrent = Mathf.Round(transform.position.x * 10.0f) / 10.0f;
      // Exact float equality is workable here because both sides went through the same rounding.
      if (ZPositionCurrent == ZPositionPrevious && XPositionCurrent == XPositionPrevious) {
            CheckWaterCollision = false;
      }
      else {
            CheckWaterCollision = true;
      }
   }
   /// <summary>
   /// CancelInvoke drops every scheduled call on this component, including pending PositionCheck2
   /// calls, so OnEnable has to schedule them again.
   /// </summary>
   private void OnDisable() {
      //This is called when the Collider is disabled at runtime or removed from the scene.
      CancelInvoke();
      StopAllCoroutines();
   //This code is used when the ball collider is spawned during runtime. The collider array is updated to
   //keep the predetermined order. However this method is very rudimentary, and is cumbersome at best.
   RealWaterSpeedManager SpeedManager = FindObjectOfType(typeof(RealWaterSpeedManager)) as RealWaterSpeedManager;
	//If we have an Water  Speed Manager we call this function.

    if (SpeedManager != null)
      SpeedManager.FindCollisionNodes ();
}
   /// <summary>
   /// On the first enable this runs before Start, which schedules the repeats itself. Rescheduling
   /// here only after later re-enables avoids doubling them.
   /// </summary>
   void OnEnable() {
      //This makes sure that the first run isn't written over when you re-enable the obj.
      if (!FirstRun) {
		//This code is used when the ball collider is spawned during runtime. The collider array is updated to
		//keep the predetermined order. However this method is very rudimentary, and is cumbersome at best.
		RealWaterSpeedManager SpeedManager = FindObjectOfType(typeof(RealWaterSpeedManager)) as RealWaterSpeedManager;
		//If we have a Water  Speed Manager we call this function.

		if (SpeedManager != null)
			SpeedManager.FindCollisionNodes ();
         //This checks visibility every 0.2 seconds and stops collision checks if the player can not see the collider.
         //This helps limit the amount of collision checks being made by the collider.
         if (!FirstPersonMode && !DebugMode) {
            InvokeRepeating("VisibilityCheck", 0.001f, 0.2f);
         }
         //These two methods along with the variable ZPositionCurrent and XPositionCurrent check the fluctuations in the collider position.
         //This is useful in limiting the number of collision checks while the player is not moving. And helps ignore and small fluctuations in
         //movement.
         InvokeRepeating("PositionCheck1", 0.001f, 0.033333333f);
      }
      else {
         FirstRun = false;
      }
   }
   /// <summary>
   /// Runs at 5 Hz. ParentCollider must carry a Renderer. Hiding stops position and collision
   /// checks. Reappearing restarts both and sets FirstClick, so the point before hiding is not
   /// joined to the first point after.
   /// </summary>
   private void VisibilityCheck() {
      if (!ParentCollider.GetComponent<Renderer>().isVisible && !DebugMode) {
         CancelInvoke("PositionCheck1");
         CancelInvoke("CheckForCollisions");
         Visible = false;
      }
      else if (!Visible && ParentCollider.GetComponent<Renderer>().isVisible) {
            // With a frequency of 60 the interval is about 0.0167 s.
            InvokeRepeating("CheckForCollisions", 0.005f, 1/collisionCheckFrequency);
            InvokeRepeating("PositionCheck1", 0.001f, 0.033333333f);
            FirstClick = true;
            Visible = true;
      }
   }
   /// <summary>
   /// The two branches differ only in where the speed comes from. A miss, a non-water hit or a
   /// point outside the bounds sets FirstClick, so the next good hit starts a fresh segment. A hit
   /// below the velocity limit leaves FirstClick unchanged.
   /// </summary>
   public void CheckForCollisions()
   {
        if(CheckWaterCollision) {
          if (IsRigidbody) {
           if (Physics.Raycast(transform.position + RaycastOffset, Vector3.down, out Hit, RaycastLength)) {
            if (DebugMode) {
                print(Hit.collider.gameObject.name);
            }
            // The match is on the exact object name. Any other name is treated as a non-water hit.
            if (Hit.collider.gameObject.name == "RealWater Plane") {
                // ParentCollider must carry a Rigidbody, and the hit plane must carry a
                // RealWaterInterface.
                if (ParentCollider.GetComponent<Rigidbody>().velocity.magnitude > VelocityLimit) {
                    //Assigns the X and Y coords of the Raycast.
                    //Used for debug.
                    XCoord = Hit.textureCoord.x;
                    YCoord = Hit.textureCoord.y;
                    //Gets resolution of our normal map so we have a map we can draw on.
                    int rows = Hit.collider.gameObject.GetComponent<RealWaterInterface>().GetRows();
                    int cols = Hit.collider.gameObject.GetComponent<RealWaterInterface>().GetCols();
                    int BR = Hit.collider.gameObject.GetComponent<RealWaterInterface>().GetBR();
                    //Gets the point on the normal map where we should draw.
                    //Here I get the floating point values for our input this is used to eliminate crystalization.
                    //Technically not needed as we are not using linear interpolation as such. But I found it to be more reliable for getting the collider inputs.
                    //Multiply the Plane coords by the amount of rows + 1(this allows for us to get a better hit test. Help eliminate the unagreeable 255 hit test.)
                    float YPoint = YCoord * (rows + 1);
                    // UV 0..1 times cols + 1. With cols = 255, u = 0.5 gives 128.0. With rows =
                    // cols = 255 and BR = 2, the bounds test below accepts X from 4 to 253 and Y
                    // from 4 to 250.
                    float XPoint = XCoord * (cols + 1);
                    //Here we check the point to ensure it is in the bounds of a shore pixel.
                    if ((int)XPoint > BR + 1 && (int)XPoint < cols - BR + 1 && (int)YPoint < rows - (BR + 2) && (int)YPoint > BR + 1) {
                        //The Disturb method is the main entry point for the water system.
                        //The First two int parameters are the X and Y coords of the normal map.
                        //The ForceApplied is the magnitude of the force we want to be inputed into the water system.
                        //The false states whether or not the function is being called by the tool. Most useful for
                        //debugging purposes.
                        if (ExtrapolateInput) {
                            // Hits go alternately into slot 1 and slot 2, so each new hit becomes
                            // one end of a line whose other end is the previous hit. x takes the
                            // row (from YPoint) and y the column, matching the direct
                            // DisturbBufferAt call.
                            if (!FirstClick) {
                                if (FirstPoint) {
                                    x1 = (int)YPoint;
                                    y1 = (int)XPoint;
                                    Plane1 = Hit.collider.GetInstanceID();
                                }
                                else {
                                    x2 = (int)YPoint;
                                    y2 = (int)XPoint;
                                    Plane2 = Hit.collider.GetInstanceID();
                                }
                                // Cells on different planes do not share a grid, so a line is only
                                // drawn when both ends lie on the same collider.
                                if (Plane1 == Plane2) {
                                    BresenhamLineAlgorithm (x1, x2, y1, y2);
                                }
                                FirstPoint = !FirstPoint;
                            }
                            else {
                                // Both ends are set to this point, so whichever slot the next hit
                                // fills, the line runs from here.
                                x1 = (int)YPoint;
                                y1 = (int)XPoint;
                                x2 = (int)YPoint;
                                y2 = (int)XPoint;
                                FirstClick = false;
                            }
                        }
                        else {
                            // InputForce 1 sends 18000000 and 0.5 sends 9000000.
                            Hit.collider.gameObject.GetComponent<RealWaterInterface>().DisturbBufferAt((int)YPoint, (int)XPoint, (int)(BaseForce * InputForce), false);
                        }
                    }
                    else {
                      FirstClick = true;
                    }
                }
            }
            else {
               FirstClick = true;
            }
        }
        else {
            FirstClick = true;
        }
      }
      else if (IsCharController) {
        if (Physics.Raycast(transform.position + RaycastOffset, Vector3.down, out Hit, RaycastLength)) {
            if (DebugMode) {
                print(Hit.collider.gameObject.name);
            }
            if (Hit.collider.gameObject.name == "RealWater Plane") {
                // Same path as the Rigidbody branch, but the speed comes from the
                // CharacterController found in Start.
                if (controller.velocity.magnitude > VelocityLimit) {
                    //Assigns the X and Y coords of the Raycast.
                    //Used for debug.
                    XCoord = Hit.textureCoord.x;
                    YCoord = Hit.textureCoord.y;
                    //Gets resolution of our normal map so we have a map we can draw on.
                    int rows = Hit.collider.gameObject.GetComponent<RealWaterInterface>().GetRows();
                    int cols = Hit.collider.gameObject.GetComponent<RealWaterInterface>().GetCols();
                    int BR = Hit.collider.gameObject.GetComponent<RealWaterInterface>().GetBR();
                    //Gets the point on the normal map where we should draw.
                    //Here I get the floating point values for our input this is used to eliminate crystalization.
                    //Technically not needed as we are not using linear interpolation as such. But I found it to be more reliable for getting the collider inputs.
                    //Multiply the Plane coords by the amount of rows + 1(this allows for us to get a better hit test. Help eliminate the unagreeable 255 hit test.)
                    float YPoint = YCoord * (rows + 1);
                    float XPoint = XCoord * (cols + 1);
                    //Here we check the point to ensure it is in the bounds of a shore pixel.
                    if ((int)XPoint > BR + 1 && (int)XPoint < cols - BR + 1 && (int)YPoint < rows - (BR + 2) && (int)YPoint > BR + 1) {
                        //The Disturb method is the main entry point for the water system.
                        //The First two int parameters are the X and Y coords of the normal map.
                        //The ForceApplied is the magnitude of the force we want to be inputed into the water system.
                        //The false states whether or not the function is being called by the tool. Most useful for
                        //debugging purposes.
                        if (ExtrapolateInput) {
                            if (!FirstClick) {
                                if (FirstPoint) {
                                    x1 = (int)YPoint;
                                    y1 = (int)XPoint;
                                    Plane1 = Hit.collider.GetInstanceID();
                                    
                                }
                                else {
                                    x2 = (int)YPoint;
                                    y2 = (int)XPoint;
                                    Plane2 = Hit.collider.GetInstanceID();
                                }
                                if (Plane1 == Plane2) {
                                    BresenhamLineAlgorithm (x1, x2, y1, y2);
                                }
                                FirstPoint = !FirstPoint;
                            }
                            else {
                                x1 = (int)YPoint;
                                y1 = (int)XPoint;
                                x2 = (int)YPoint;
                                y2 = (int)XPoint;
                                FirstClick = false;
                            }
                        }
                        else {
                            Hit.collider.gameObject.GetComponent<RealWaterInterface>().DisturbBufferAt((int)YPoint, (int)XPoint, (int)(BaseForce * InputForce), false);
                        }
                    }
                    else {
                      FirstClick = true;
                    }
                }
            }
            else {
               FirstClick = true;
            }
        }
        else {
            FirstClick = true;
        }
      }
      }
      // This draws even when collision checking is paused, and each ray lasts 0.01 s.
      if (DebugMode) {
         //Draws visualization of the raycast.
         Debug.DrawRay(transform.position + RaycastOffset, Vector3.down.normalized * RaycastLength, Color.red, 0.01f, false);
      }
   }

    /// <summary>
    /// Disturbs every cell from (x1,y1) to (x2,y2), both ends included. Note the argument order. It
    /// uses the collider in the Hit field, so it must run right after the raycast. Example: (10,10)
    /// to (14,12) gives (10,10), (11,11), (12,11), (13,12), (14,12). Equal ends disturb one cell.
    /// </summary>
    void BresenhamLineAlgorithm(int x1, int x2, int y1, int y2) {

        int w = x2 - x1;
        int h = y2 - y1;
        int dx1, dx2, dy1, dy2;

        if (w >= 0) {
            dx1 = 1;
            dx2 = 1;
        } else {
            dx1 = -1;
            dx2 = -1;
        }

        if (h >= 0) {
            dy1 = 1;
            dy2 = 1;
        } else {
            dy1 = -1;
            dy2 = -1;
        }

        w = Mathf.Abs(w);
        h = Mathf.Abs(h);

        int longest;
        int shortest;
        int numerator;
        int numAdd;

        // The longer axis advances every step. The other axis advances when the accumulated error
        // reaches longest. Starting the error at half rounds to the nearest cell.
        if (w >= h) {
            dx1 = 0;
            dy2 = 0;
            longest = w;
            numerator = (w / 2);
            shortest = h;
            numAdd = w;
        } else {
            dy1 = 0;
            dx2 = 0;
            longest = h;
            numerator = (h / 2);
            shortest = w;
            numAdd = h;
        }

        int NumberOfPoints = x1;
        int Point = y1;

        // There are numAdd + 1 iterations so that both ends are included.
        for (int i = 0; i <= numAdd; i++) {
            Hit.collider.gameObject.GetComponent<RealWaterInterface>().DisturbBufferAt(NumberOfPoints, Point, (int)(BaseForce * InputForce), false);
            numerator = numerator + shortest;
            if (numerator >= longest) {
                numerator = numerator - longest;
                NumberOfPoints = NumberOfPoints + dx1;
                Point = Point + dy1;
            }
            NumberOfPoints = NumberOfPoints + dx2;
            Point = Point + dy2;
        }
    }
}
