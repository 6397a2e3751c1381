/*
 * Draws an Add Sphere button on a GUI scaled from a 1920x1080 layout. Each click spawns a Sphere
 * clone at (22, 5, 20), then calls FindColliders on SpeedManager, so the clone already exists in
 * the scene when that call runs.
 */
using UnityEngine;

public class AddCollider : MonoBehaviour {

	float native_width = 1920f;
	float native_height = 1080f;

	public Transform Sphere;
	public RealWaterSpeedManager SpeedManager;
	
	void OnGUI(){
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		
		GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (rx, ry, 1));

		if (GUI.Button (new Rect (57.6f, 324f, 288f, 43.2f), "Add Sphere")) {
			Instantiate (Sphere, new Vector3 (22f, 5f, 20f), Quaternion.identity);
			SpeedManager.FindColliders();
		}
	}
}
