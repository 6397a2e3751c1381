/*
 * Draws a legend box naming the colors of the normal water collider and the collision nodes,
 * scaled from a 1920x1080 layout.
 */
using UnityEngine;

public class CollisionNodeDescription : MonoBehaviour {

	float native_width = 1920f;
	float native_height = 1080f;

	public GUIStyle Style;
	public RealWater WaterPlane;

	void OnGUI(){
		// At 960x540, rx and ry are both 0.5, so every rect draws at half size.
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		
		GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (rx, ry, 1));
		GUI.depth = 10;
		GUI.Box (new Rect (38.399998f, 32.399998f, 576f, 108f), "");

		GUI.Label(new Rect(57.6f, 43.2f, 288f, 151.2f), "White = Normal Water Collider \n\nGray = Collision Nodes ", Style);

	}
}
