/*
 * Orbits the attached transform around a target at a zoomable distance, driven by mouse movement
 * and the scroll wheel in LateUpdate. The first LateUpdate after Start always places the camera
 * from XInit and YInit. After that, it orbits only while the right button is held if clickToRotate
 * is set, and only while the button is not held otherwise. The right-button state sits in a static
 * field shared by all instances and is refreshed only when AllowRotation is true.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbit : MonoBehaviour {
	public bool clickToRotate;
	public bool AllowRotation = true;
	public Transform target;
	public float distance = 5.0f;
	public float xSpeed = 120.0f;
	public float ySpeed = 120.0f;
	
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	
	public float distanceMin = .5f;
	public float distanceMax = 15f;
	
	public float XInit;
	public float YInit = 60f;
	float x = 0.0f;
	float y = 0.0f;
	
	/// <summary>
	/// Being static, one instance's reading is seen by every MouseOrbit. The field keeps its last
	/// value while AllowRotation is false.
	/// </summary>
	public static bool rightclicked;
	
	[HideInInspector]
	public int i;

	public void Start ()
	{
		x = XInit;
		y = YInit;
		i = 0;
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
	
	void LateUpdate ()
	{
		if(AllowRotation){
			
			rightclicked = Input.GetMouseButton(1);
			
		}
		
		if (i == 0) {
			// Horizontal speed scales with distance. A Mouse X delta of 1 at xSpeed 120 and
			// distance 5 turns 120*5*0.02 = 12 degrees, while the same vertical delta turns
			// 120*0.02 = 2.4 degrees.
			x += Input.GetAxis ("Mouse X") * xSpeed * distance * 0.02f;
			y -= Input.GetAxis ("Mouse Y") * ySpeed * 0.02f;
			
			y = ClampAngle (y, yMinLimit, yMaxLimit);
			
			Quaternion rotation = Quaternion.Euler (y, x, 0);
			
			// Scrolling forward (a positive axis value) moves closer: 0.1 of scroll at distance 5
			// gives 4.5. The result is kept between distanceMin and distanceMax.
			distance = Mathf.Clamp (distance - Input.GetAxis ("Mouse ScrollWheel") * 5, distanceMin, distanceMax);
			
			Vector3 negDistance = new Vector3 (0.0f, 0.0f, -distance);
			// Rotating (0, 0, -distance) puts the camera that far behind the target along the
			// rotated forward axis, so the camera faces the target.
			Vector3 position = rotation * negDistance + target.position;
			
			transform.rotation = rotation;
			transform.position = position;
			
			i = 1;
		}
		else{
			if (clickToRotate) {   
				if (target && rightclicked && true)
				{
					x += Input.GetAxis ("Mouse X") * xSpeed * distance * 0.02f;
					y -= Input.GetAxis ("Mouse Y") * ySpeed * 0.02f;
					
					y = ClampAngle (y, yMinLimit, yMaxLimit);
					
					Quaternion rotation = Quaternion.Euler (y, x, 0);
					
					distance = Mathf.Clamp (distance - Input.GetAxis ("Mouse ScrollWheel") * 5, distanceMin, distanceMax);
					
					Vector3 negDistance = new Vector3 (0.0f, 0.0f, -distance);
					Vector3 position = rotation * negDistance + target.position;
		
					transform.rotation = rotation;
					transform.position = position;
		
				}
				
			} else {
				
				if (target && !rightclicked && true) {
					
					x += Input.GetAxis ("Mouse X") * xSpeed * distance * 0.02f;
					y -= Input.GetAxis ("Mouse Y") * ySpeed * 0.02f;
		
					y = ClampAngle (y, yMinLimit, yMaxLimit);
		
					Quaternion rotation = Quaternion.Euler (y, x, 0);
		
					distance = Mathf.Clamp (distance - Input.GetAxis ("Mouse ScrollWheel") * 5, distanceMin, distanceMax);
		
					Vector3 negDistance = new Vector3 (0.0f, 0.0f, -distance);
					Vector3 position = rotation * negDistance + target.position;
		
					transform.rotation = rotation;
					transform.position = position;
				}
			}
					
								
		}		
		}
		
	
	
	public static float ClampAngle (float angle, float min, float max)
	{
		// Only one 360 step is removed, so 400 becomes 40 and -370 becomes -10 before clamping to
		// min and max.
		if (angle < -360f)
			angle += 360f;
		if (angle > 360f)
			angle -= 360f;
		return Mathf.Clamp (angle, min, max);
	}
}
