/*
 * Draws a speed slider on a GUI scaled from a 1920x1080 layout and writes its value, held between
 * 0 and 100, to the speed manager on every OnGUI call.
 */
using UnityEngine;

public class SpeedSetting : MonoBehaviour {

	float native_width = 1920f;
	float native_height = 1080f;

	public GUIStyle Normal;
	public RealWaterSpeedManager speedManager;

	void OnGUI(){
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		
		GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (rx, ry, 1));

		GUI.Label(new Rect(57.6f, 453.59998f, 288f, 43.2f), "Speed: ", Normal);
		speedManager.Speed = GUI.HorizontalSlider(new Rect(153.59999f, 462.24f, 288f, 32.399998f), speedManager.Speed, 0.0f, 100.0f);
	}
}
