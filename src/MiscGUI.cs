/*
 * Draws a panel with a label built from the water plane's quality enum name followed by its
 * GetRows and GetCols values in parentheses, such as Quality: Medium (rows x cols).
 */
using UnityEngine;

public class MiscGUI : MonoBehaviour {
	float native_width = 1920f;
	float native_height = 1080f;

	public GUIStyle SubTitle;
	public RealWater WaterPlane;
	
	void OnGUI(){
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		
		GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (rx, ry, 1));
		GUI.depth = 10;
		GUI.Box (new Rect (38.399998f, 32.399998f, 729.6f, 540f), "");

		GUI.Label(new Rect(57.6f, 108f, 288f, 151.2f), "Quality: " + WaterPlane.quality.ToString() + " (" + WaterPlane.GetRows() + "x" + WaterPlane.GetCols() + ")", SubTitle);
	}
}
